/*
 * Keeps one process-wide controller for the UI scene. It tracks a stack of full-screen pages and a
 * separate stack of popups, animates each push and pop with HOTween tweens or a page's own
 * MoveAnimation, and keeps the header title, footer badges, shared popup backdrop and background
 * music in step. Callers reach it through GetInstance, which finds the header, footer, background
 * and communication indicator in the live scene once; Dispose drops both stacks so the next
 * GetInstance rebuilds. Transitions turn the UICamera off when an animation starts and back on
 * when an incoming animation or a destroy completes, which blocks input while things move. A
 * titles list gains one entry per pushed page or popup, so popping restores the header text of
 * whatever is shown underneath.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using Object = UnityEngine.Object;
using Game.Util;
using Holoville.HOTween;
using Game.Language;
using Game.Network;
using Game.GlobalData;
using Holoville.HOTween.Core;
using Game.Scene.Tutorial;
using Game.Scene.Friend;

namespace Game.Scene
{
	namespace Common
	{
		/// <summary>
		/// The shown code creates instances only in GetInstance. The static fields below hold the
		/// live instance and whether it has already looked up its scene objects.
		/// </summary>
		public class SceneController : System.IDisposable
		{

			/// <summary>
			/// Set back to null by Dispose, so the next GetInstance builds a new controller instead
			/// of reusing one whose stacks were nulled.
			/// </summary>
			public static SceneController sharedInstance = null;
			/// <summary>
			/// Full-screen fader used only by DimDownTheScene and LightUpTheScene. It is a separate
			/// instance of the PopupBg prefab, so fading the scene does not touch popupBg, the
			/// popup backdrop.
			/// </summary>
			private GameObject popupBg2;
			/// <summary>
			/// Invoked when the dim-down fade reaches full opacity. When left null, nothing is
			/// notified.
			/// </summary>
			public OnDimDownFinished onDimDownFinished;
			public OnLightUpFinished onLightUpFinished;

			public delegate void OnDimDownFinished();
			public delegate void OnLightUpFinished();

			/// <summary>
			/// Receives the page or popup whose entry animation finished. It fires from both the
			/// HOTween path (MoveInComplete) and the MoveAnimation path (MoveInCompleteDelegate).
			/// </summary>
			public OnMoveInComplete onMoveInComplete;

			public delegate void OnMoveInComplete(GameObject go);

			/// <summary>
			/// Fires only for objects that an exit animation deactivates and keeps. Pages and
			/// popups that are destroyed after popping do not trigger it.
			/// </summary>
			public OnMoveOutComplete onMoveOutComplete;

			public delegate void OnMoveOutComplete(GameObject go);

			/// <summary>
			/// Fires when an entry animation begins, right after the UICamera is turned off.
			/// </summary>
			public OnMoveInStart onMoveInStart;

			public delegate void OnMoveInStart(GameObject go);

			/// <summary>
			/// Fires when an exit animation begins, from MoveOutStart or MoveOutStartDelegate.
			/// </summary>
			public OnMoveOutStart onMoveOutStart;

			public delegate void OnMoveOutStart(GameObject go);

			public ViewWillDisappearCallback viewWillDisappearCallback;

			public delegate void ViewWillDisappearCallback(CommonReturnType returnType);

			/// <summary>
			/// Mirrors the last HideHeaderAndFooter call. HideFooter alone does not change it.
			/// </summary>
			public bool footerHeaderVisible = true;

			/// <summary>
			/// Full-screen pages in push order. Index 0 is the root page and the last element is
			/// the page on screen. Dispose sets it to null, which is why most readers go through
			/// GetPresentingStackCount.
			/// </summary>
			public List<GameObject> presentingUIStack = new List<GameObject> ();

			/// <summary>
			/// Popups in push order, with the top popup last. Older popups stay in the list
			/// deactivated while a newer one covers them.
			/// </summary>
			private List<GameObject> presentingPopupStack = new List<GameObject> ();
			public static bool sceneChengeing = false;

			/**
		 * private list
		 */
			private List<string> titles = new List<string>();

			/// <summary>
			/// Static so it survives the instance. Once it is true, GetInstance skips Init until
			/// Dispose clears it.
			/// </summary>
			private static bool m_isInit = false;

			private GameObject headerView;

			public Header headerScript;

			private GameObject footerView;

			public Footer footerScript;

			private GameObject mainBackground;

			private BgScript mainBackgroundScript;

			private GameObject communicationAnimation;

			private CommunicationAnimation communicationAnimationScript;

			/// <summary>
			/// Page most recently pushed, or revealed by PopPrefab. The next push moves this one
			/// out.
			/// </summary>
			private GameObject currentPanel;

			/// <summary>
			/// Popup most recently pushed or revealed. PushInWindowPopup shrinks it away when
			/// another popup arrives.
			/// </summary>
			private GameObject currentPopup;

			/// <summary>
			/// One shared backdrop behind all popups. Its alpha, layer and UIPanel depth are reset
			/// on every popup push and close; there is no backdrop per popup.
			/// </summary>
			public GameObject popupBg;

			/// <summary>
			/// Read by back-key handling elsewhere. ShowCommunicationAnimation sets it while the
			/// indicator is visible.
			/// </summary>
			public bool disableAndroidBack = false;

			/// <summary>
			/// When false, PushPrefabWithName leaves the music alone. PopPrefab and PopToRoot set
			/// it back to true when they switch to the my-page theme.
			/// </summary>
			private bool canChangeBMG = true;

			private GameObject battleLoadingObj;

			/// <summary>
			/// Records that ShowCommunicationAnimation itself turned disableAndroidBack on, so
			/// hiding the indicator turns it off only in that case.
			/// </summary>
			private bool changeDisableAndroidBackStatus = false;

			/// <summary>
			/// Requires a non-empty stack. An empty list throws ArgumentOutOfRangeException, and a
			/// disposed one (null) throws NullReferenceException.
			/// </summary>
			public GameObject LastPresentingUI()
			{
				return presentingUIStack [presentingUIStack.Count - 1];
			}

			public void DeselectAllFooterTab()
			{
				if (footerScript != null) {
					footerScript.DeselectAllTabs ();
				}
			}

			/// <summary>
			/// Lets a screen stop PushPrefabWithName from switching tracks, for example while
			/// special music plays.
			/// </summary>
			public void setCanChangeBMG(bool ifChange){
				canChangeBMG = ifChange;
			}

			/// <summary>
			/// Each call instantiates a new fader on the BattleUI layer at alpha 0.01 and tweens it
			/// to 1 over one second. DimCompleted runs when the fade finishes.
			/// </summary>
			public void DimDownTheScene()
			{
				popupBg2 = InstantiateUtil.InstantiateObject ("PopupBg2", "prefab/PopupBg", Vector3.zero, Vector3.one, GameObject.Find ("UIContainer").transform, false);
				popupBg2.layer = (int)GameLayer.BattleUI;
				popupBg2.GetComponent<UISprite> ().alpha = 0.01f;
				UISprite alphaValue = popupBg2.GetComponent<UISprite> ();
				Holoville.HOTween.HOTween.To (alphaValue, 1f,
					new Holoville.HOTween.TweenParms ().Prop ("alpha", 1).OnComplete (DimCompleted));
			}

			private void DimCompleted()
			{
				if (onDimDownFinished != null) {
					onDimDownFinished ();
				}
			}

			/// <summary>
			/// Without a prior dim-down, the fader is created already at alpha 1, so the scene can
			/// still fade in. It then fades to 0 over one second and is destroyed in
			/// LightUpComplete.
			/// </summary>
			public void LightUpTheScene()
			{
				if (popupBg2 == null) {
					popupBg2 = InstantiateUtil.InstantiateObject ("PopupBg2", "prefab/PopupBg", Vector3.zero, Vector3.one, GameObject.Find ("UIContainer").transform, false);
					popupBg2.layer = (int)GameLayer.BattleUI;
					popupBg2.GetComponent<UISprite> ().alpha = 1f;
				}
				UISprite alphaValue = popupBg2.GetComponent<UISprite> ();
				Holoville.HOTween.HOTween.To (alphaValue, 1f,
					new Holoville.HOTween.TweenParms ().Prop ("alpha", 0).OnComplete (LightUpComplete));
			}

			/// <summary>
			/// Runs once the fader reaches alpha 0. The fader is destroyed before onLightUpFinished
			/// fires.
			/// </summary>
			private void LightUpComplete()
			{
				Object.Destroy (popupBg2);
				if (onLightUpFinished != null) {
					onLightUpFinished ();
				}
			}

			/**
		 * ダイアログをクリアする
		 */
			public static void Reset ()
			{
				// Tears down the live controller if there is one. A later GetInstance creates and
				// initialises a new one.
				if (sharedInstance != null) {
					sharedInstance.Dispose ();
				}
			}

			/// <summary>
			/// Creates the controller lazily and runs Init while the static m_isInit flag is false.
			/// If Init finds no UIContainer, it calls Reset, which nulls sharedInstance. The local
			/// reference is still returned to this caller, and the next call creates another
			/// controller.
			/// </summary>
			public static SceneController GetInstance ()
			{
				if (sharedInstance == null) {
					sharedInstance = new SceneController ();
				}
				SceneController instance = sharedInstance;
				if (!m_isInit) {
					instance.Init ();
				}
				return instance;
			}

			/// <summary>
			/// Gets the prefab with reverse index.
			/// index can between 0 ^ presentingUIStack.Count
			/// </summary>
			/// <returns>The prefab with reverse index.</returns>
			/// <param name="index">Index.</param>
			public GameObject GetPresentingPrefabWithReverseIndex(int index = 1)
			{
				if ((presentingUIStack == null)) {
					return null;
				}
				// Index 1 (the default) is the top page and 2 is the page beneath it. With 3
				// stacked pages, index 1 gives position 2 and index 3 gives position 0. Index 0
				// gives 3 and index 4 gives -1; both fail the range test and return null.
				int pre_index = presentingUIStack.Count - index;
				if (presentingUIStack.Count <= pre_index || pre_index < 0) {
					return null;
				}
				return presentingUIStack [pre_index];
			}

			/// <summary>
			/// 個数減らす 該当場所に更新
			/// </summary>
			public void UpdateBadge()
			{
				if (footerScript != null) {
					footerScript.UpdateBadge ();
				}
			}

			/// <summary>
			/// initialization
			/// </summary>
			private void Init ()
			{
				// Without a UIContainer the scene is not ready. Reset discards the controller and
				// m_isInit stays false, so the next GetInstance tries again.
				try {
					if (GameObject.Find ("UIContainer") == null) {
						Reset ();
						return;
					}
					// Set before the lookups, so an exception below, which is only logged, still
					// leaves the controller marked as initialised.
					m_isInit = true;
					disableAndroidBack = false;
					// New lists mean any pages, popups or titles tracked before are forgotten, not
					// destroyed.
					presentingUIStack = new List<GameObject> ();
					presentingPopupStack = new List<GameObject> ();
					titles = new List<string> ();

					// An existing backdrop is reused and made fully transparent. It becomes
					// visible only when PushInWindowPopup fades it in.
					if (popupBg == null) {
						popupBg = InstantiateUtil.InstantiateObject ("popupBg", "prefab/PopupBg", Vector3.zero, Vector3.one, GameObject.Find ("UIContainer").transform, false);
					}
					popupBg.GetComponent<UISprite> ().alpha = 0;
					// Header, footer, background and communication indicator are optional. Each
					// script reference is filled only when its object is found by name, and the
					// wrapper methods check for null before forwarding to it.
					headerView = GameObject.Find ("header");
					if (headerView != null) {
						headerScript = headerView.GetComponent<Header> ();
					}
					footerView = GameObject.Find ("footer");
					if (footerView != null) {
						footerScript = footerView.GetComponent<Footer> ();
					}
					mainBackground = GameObject.Find ("MainBackground");
					if (mainBackground != null) {
						mainBackgroundScript = mainBackground.GetComponent<BgScript> ();
					}
					communicationAnimation = GameObject.Find ("communicationAnimation");
					if (communicationAnimation != null) {
						communicationAnimationScript = communicationAnimation.GetComponent<CommunicationAnimation> ();
					}
				} catch (Exception e) {
					MyDebug.LogException(e);
				}
			}

			/// <summary>
			/// ダイアログ表示・非表示のステートリセット
			/// </summary>
			public void Dispose ()
			{
				// Both stacks are nulled, not just cleared. GetPresentingStackCount then returns
				// -1 and GetPresentingPopupStackCount returns 0. Pages referenced by the stack are
				// not destroyed here; only the backdrop and the indicator are.
				if (presentingUIStack != null) {
					presentingUIStack.Clear ();
					presentingUIStack = null;
				}
				if (presentingPopupStack != null) {
					presentingPopupStack.Clear ();
					presentingPopupStack = null;
				}
				if ((popupBg != null)) {
					Object.Destroy (popupBg);
				}
			

				if ((communicationAnimation != null)) {
					Object.Destroy (communicationAnimation);
				}
				// Clearing the static flag and instance makes the next GetInstance construct a
				// fresh controller and run Init again.
				m_isInit = false;

				sharedInstance = null;

			}



			/// <summary>
			/// Returns -1 after Dispose, which is why callers test for greater than zero rather
			/// than non-zero.
			/// </summary>
			public int GetPresentingStackCount ()
			{
				if ((presentingUIStack == null)) {
					return -1;
				}
				return presentingUIStack.Count;
			}
				

			/// <summary>
			/// Default slide. The old page goes to x = -2·Screen.width and the new one comes in
			/// from +2·Screen.width over 0.5 s. On a 1080-pixel-wide screen, that is -2160 and
			/// 2160.
			/// </summary>
			public void PushPrefabWithName (GameObject nPanel, string name ,bool isHideBeforePanel = false)
			{
				PushPrefabWithName (nPanel, name, new Vector3 (-Screen.width*2, 0, 0), new Vector3 (Screen.width*2, 0, 0), 0.5f ,isHideBeforePanel);
			}

			/// <summary>
			/// Makes nPanel the current page. The previous page moves out, the new page is placed
			/// under coreContainer and animated in, and then the stack, title list, header text and
			/// music are updated. Exceptions are caught and logged.
			/// </summary>
			public void PushPrefabWithName (GameObject nPanel, string name, Vector3 outPos, Vector3 inPos, float p_duration ,bool isHideBeforePanel = false)
			{
				//prevent pressing the return button during tween
				if (headerView != null) {
					// Re-enabled by MoveInComplete or MoveInCompleteDelegate once the incoming
					// page finishes its entry.
					headerScript.btnImage.GetComponent<BoxCollider> ().enabled = false;
				}

				try {
					UpdateBadge ();
					// Only a different, existing page is moved out. Pushing the page that is
					// already current skips the exit, because the exit's completion would
					// deactivate the very page being shown.
					if (currentPanel != null && nPanel != currentPanel) {

						// Hiding first makes the old page disappear at once. Its exit animation is
						// still started below.
						if(isHideBeforePanel){
							this.currentPanel.SetActive(false);
						}
						if(this.currentPanel.GetComponent<MoveAnimation>() != null){
							this.currentPanel.GetComponent<MoveAnimation>().MoveOutAnimationToLeft(this.currentPanel,MoveOutCompleteDelegate,MoveOutStartDelegate);
						}else{
							// The exit waits 0.2 s and the entry 0.3 s, so the new page starts
							// moving just after the old one. SetActive deactivates the old page
							// when its tween ends; it stays in the stack for PopPrefab to reveal.
							Holoville.HOTween.HOTween.To (this.currentPanel.transform, p_duration, new TweenParms ()
				                             .Prop ("localPosition", outPos)
				                             .OnComplete (SetActive, this.currentPanel)
				                             .OnStart (MoveOutStart, this.currentPanel)
					                                     .Delay (0.2f));
						}
                    

					} else {
						// 如果是重复push的界面，还是要调用ReSetItemPointOnCurrentPage
						if (name == "mypageView") {
							nPanel.GetComponent<Page.PageScript> ().ReSetItemPointOnCurrentPage();
						}
					}

					currentPanel = nPanel;
					// Every page is reparented under coreContainer and reset to the origin first.
					// HOTween.From animates from inPos back to these current values, so they must
					// already be the resting position.
					nPanel.transform.parent = GameObject.Find ("coreContainer").transform;
					nPanel.transform.localPosition = new Vector3 (0, 0, 0);
					nPanel.transform.localScale = new Vector3 (1, 1, 1);
					if (nPanel.GetComponent<MoveAnimation> () != null) {
						nPanel.GetComponent<MoveAnimation> ().MoveInAnimationFromRight (nPanel, MoveInCompleteDelegate, MoveInStartDelegate);
					} else {
						Holoville.HOTween.HOTween.From (nPanel.transform, p_duration, new TweenParms ()
					                                .Prop ("localPosition", inPos)
					                                .OnComplete (MoveInComplete, nPanel)
					                                .OnStart (MoveInStart, nPanel)
			                                     .Delay (0.3f));
				}


					Carousel.setCarouselTextByName(nPanel.name);
					if (presentingUIStack != null) {
						// Removes a ranking page together with the page above it when the ranking
						// page is second from the top. With the stack [mypage, ranking, detail], i
						// = 1 matches (3 == 1 + 2), so detail and ranking are destroyed and the
						// stack is [mypage] before the new page is added.
						for(int i = 0; i < presentingUIStack.Count; i++){
							GameObject prefab = presentingUIStack[i];
							if(prefab.name == "rankingPanel(Clone)" && presentingUIStack.Count == i + 2){
								GameObject selfPrefab = presentingUIStack[i + 1];
                                presentingUIStack.RemoveAt(i + 1);
								UnityEngine.Object.Destroy(selfPrefab);
                                GameObject careerPrefab = presentingUIStack[i];
                                presentingUIStack.RemoveAt(i);
                                UnityEngine.Object.Destroy(careerPrefab);
							}
						}

						// The new page is added after the cleanup, so it never takes part in the
						// ranking check.
						presentingUIStack.Add (nPanel);

					} else {
						MyDebug.Log ("presentingUIStack is null");
					}

					// One title per pushed page. PopPrefab removes one title per popped page and
					// PopToRoot clears them all.
					if (titles != null) {
						titles.Add (name);
					} else {
						MyDebug.Log ("titles is null");
					}
					SetHeaderText (name);

                    if (canChangeBMG)
                    {
                        // Registers the BGM and SE cue sheets on first use, and only when the BGM
                        // file exists on disk, so the CreateBGM calls below can find their cues.
                        CriAtom atom = GameObject.Find("CRIWARE").GetComponent<CriAtom>();
                        if ((atom.GetCueSheetInternal("BGM") == null) && FileManage.Exists(FileManage.PathFormat("Data/sound/BGM.acb")))
                        {
                       
                            atom.AddCueSheetInternal("BGM", "BGM.acb", "BGM.awb", null);
                            atom.AddCueSheetInternal("SE", "SE.acb", String.Empty, null);
                        }

                        CriAtomSource bgmCriSource = GameObject.Find("SoundContainer").transform.FindChild("BGM_Sound").GetComponent<CriAtomSource>();
                        // The current cue is checked first, so a push never restarts the track
                        // already playing. LinkStart gets the main theme, every other page except
                        // loading and LinkStart gets the my-page theme, and loading keeps whatever
                        // is playing.
                        string currentCueName = bgmCriSource.cueName;
                        if (currentCueName != "BGM_MAIN_THEME" && nPanel.name == "LinkStart")
                        {
                            new CriAtomSourceCreator().CreateBGM("BGM_MAIN_THEME");
                        }
                        else if (currentCueName != "BGM_MYPAGE"
                              && nPanel.name != "loading"
                              && nPanel.name != "LinkStart")
                        {
                            new CriAtomSourceCreator().CreateBGM("BGM_MYPAGE");
                        }
                    }

				} catch (Exception e) {
					MyDebug.LogException(e);
				}
			}

			/// <summary>
			/// Drops the newest title without touching either stack or the header text. It does
			/// nothing on an empty or missing list.
			/// </summary>
			public void removeTitle()
			{
				if (titles != null && titles.Count > 0) {
					titles.RemoveAt (titles.Count - 1);
				}
			}

			/// <summary>
			/// HOTween completion handler for incoming pages and popups; e.parms[0] is the object
			/// given to OnComplete. It restores the header button and UICamera that were turned off
			/// when the move began.
			/// </summary>
			private void MoveInComplete (TweenEvent e)
			{
				try {
					if (headerView != null) {
						headerScript.btnImage.GetComponent<BoxCollider> ().enabled = true;
					}
					GameObject.Find ("UICamera").GetComponent<UICamera> ().enabled = true;
					// 动画完成的回调代理
					if(onMoveInComplete != null){
						onMoveInComplete(e.parms[0] as UnityEngine.GameObject);
					}
				} catch (Exception e1) {
					MyDebug.LogException(e1);
				}

			}

			/// <summary>
			/// Despite its name, it deactivates the object passed to OnComplete. It ends exit
			/// tweens for pages or popups that stay in their stack to be shown again later.
			/// </summary>
			private void SetActive (TweenEvent e)
			{
				(e.parms [0] as GameObject).SetActive (false);
				// 动画完成的回调代理
				if(onMoveOutComplete != null){
					onMoveOutComplete(e.parms[0] as UnityEngine.GameObject);
				}
			}


			/// <summary>
			/// Puts the popup and its backdrop on layer 11 before the normal push. The backdrop is
			/// created here if needed so its layer can be set. PushInWindowPopup then copies the
			/// popup's layer onto the backdrop outside battle, or switches it to BattleUI in
			/// battle.
			/// </summary>
			public void PushInWindowPopupAtLayer (GameObject popup, Vector3 position, Vector3 scale, string title = null, bool bgIsblack = false)
			{
				try {
					popup.layer = 11;
					if (popupBg == null) {
						popupBg = InstantiateUtil.InstantiateObject ("popupBg", "prefab/PopupBg", Vector3.zero, Vector3.one, GameObject.Find ("UIContainer").transform, false);
					}
					popupBg.layer = 11;
					PushInWindowPopup(popup,position,scale,title,bgIsblack);
				} catch (Exception e) {
					MyDebug.LogException(e);
				}
			}
			/// <summary>
			/// Shows the popup at the container origin at natural scale, with no new title of its
			/// own.
			/// </summary>
			public void PushInWindowPopup (GameObject popup)
			{
				PushInWindowPopup (popup, Vector3.zero, Vector3.one);
			}
			/// <summary>
			/// Stacks a popup over the current page. Any popup already shown shrinks to zero and is
			/// deactivated but kept in presentingPopupStack. The new one grows under coreContainer,
			/// and the shared backdrop is re-layered, re-depthed and faded in. It returns quietly
			/// if there is no coreContainer.
			/// </summary>
			public void PushInWindowPopup (GameObject popup, Vector3 position, Vector3 scale, string title = null, bool bgIsblack = false)
			{
				try {
					UpdateBadge ();
					GameObject coreContainer = GameObject.Find ("coreContainer");
					if (coreContainer == null) {
						return;
					}
					Main.sharedMain.SetGameSceneVisible (true);
					// The covered popup is kept, not destroyed, so ClosePopup can reactivate it
					// when the newer one closes.
					if (currentPopup != null) {
						Holoville.HOTween.HOTween.To (currentPopup.transform, 0.25f, new TweenParms ()
			                             .Prop ("localScale", Vector3.zero)
			                             .OnComplete (SetActive,currentPopup)
			                             .OnStart (MoveOutStart, currentPopup));
						Holoville.HOTween.HOTween.To (popupBg.GetComponent<UISprite> (), 0.25f, new TweenParms ()
			                                         .Prop ("alpha",0));
					}
					currentPopup = popup;
					popup.transform.parent = coreContainer.transform;
					popup.transform.localPosition = position;
					popup.transform.localScale = scale;
					// Normal popups grow from zero to the requested scale. A web view popup is
					// tweened from scale one, which with the usual scale of one leaves its size
					// unchanged; it still gets the start and complete callbacks.
					if (popup.GetComponent<WebViewPresenterScript>() == null) {
						Holoville.HOTween.HOTween.From (popup.transform, 0.25f, new TweenParms ()
				                                .Prop ("localScale", Vector3.zero)
				                                .OnComplete (MoveInComplete, popup)
				                                .OnStart (MoveInStart, popup));
					} else {
						Holoville.HOTween.HOTween.From (popup.transform, 0.25f, new TweenParms ()
						                                .Prop ("localScale", Vector3.one)
						                                .OnComplete (MoveInComplete, popup)
						                                .OnStart(MoveInStart, popup));
					}
					if (popupBg == null) {
						popupBg = InstantiateUtil.InstantiateObject ("popupBg", "prefab/PopupBg", Vector3.zero, Vector3.one, GameObject.Find ("UIContainer").transform, false);
					}
					// The popup was just parented under coreContainer, so this tests whether
					// coreContainer carries a BattleUIContainer.
					BattleUIContainer gameObj = popup.transform.parent.GetComponent<BattleUIContainer> ();
					if (gameObj != null) {
						gameObj.AddPopup(currentPopup);
						popupBg.layer = (int)GameLayer.BattleUI;
						// In battle, the backdrop sits at depth 212 unless the popup's own panel
						// is lower; then it goes one below. A popup at depth 150 gets a backdrop
						// at 149, which keeps the backdrop under the popup.
						popupBg.GetComponent<UIPanel>().depth = 212;
						if (popup.GetComponent<UIPanel>() != null && popup.GetComponent<UIPanel>().depth < 212){
							popupBg.GetComponent<UIPanel>().depth = popup.GetComponent<UIPanel>().depth - 1;
						}
					} else {
						popupBg.layer = popup.layer;
						// Outside battle, the backdrop takes the popup's layer and depth 109. It
						// is raised to 120 when the top page on the panel stack is named
						// friendPopup; ClosePopup sets it back to 109.
						popupBg.GetComponent<UIPanel>().depth = 109;
						GameObject highPrefab = GetInstance ().GetPresentingPrefabWithReverseIndex ();
						if(highPrefab != null && highPrefab.gameObject.name.Equals("friendPopup")){
							popupBg.GetComponent<UIPanel>().depth = 120;
						}
					}
					// bgIsblack makes the backdrop fully opaque. Otherwise it stops at alpha 0.85,
					// so the page beneath still shows through slightly.
					if (bgIsblack) {
						Holoville.HOTween.HOTween.To (popupBg.GetComponent<UISprite> (), 0.25f, new TweenParms ()
		                                         .Prop ("alpha",1f));
					} else {
						Holoville.HOTween.HOTween.To (popupBg.GetComponent<UISprite> (), 0.25f, new TweenParms ()
		                                         .Prop ("alpha",0.85f));
					}

					new CriAtomSourceCreator ().CreateSE ("SE_010004");
					if (presentingPopupStack == null) {
						presentingPopupStack = new List<GameObject>();
					}

					presentingPopupStack.Add (popup);
					// Every popup adds one title even when none is given: the top title is
					// repeated, so closing the popup and dropping one title leaves the header as
					// it was. With no titles at all, the header is blanked and nothing is added.
					if (title != null) {
						titles.Add (title);
						SetHeaderText (title);
					} else if(titles.Count > 0){
						string topTitle = titles[titles.Count - 1];
						titles.Add(topTitle);
						SetHeaderText(topTitle);
					} else {
						SetHeaderText(string.Empty);
					}
				} catch (Exception e) {
					MyDebug.LogException(e);
				}
			}

			/// <summary>
			/// A pure query. CheckHasPopup, by contrast, also acts on the top popup.
			/// </summary>
			public bool CheckHasPopupOnly(){
				if (presentingPopupStack != null && presentingPopupStack.Count > 0) {
					return true;
				}else{
					return false;
				}
			}

			/// <summary>
			/// Returns true only when no popup is open. When popups exist, it returns false and may
			/// pass the back action to the top popup instead.
			/// </summary>
			public bool CheckHasPopup(){
				if (presentingPopupStack != null && presentingPopupStack.Count > 0) {
					// While a VersionCheckPopup exists, the back action is ignored entirely.
					if(GameObject.Find("VersionCheckPopup") != null){
						return false;
					}
					// A MessagePopup on top handles the back action itself through
					// AndroidBackClick.
					MessagePopup messagePopup = presentingPopupStack[presentingPopupStack.Count - 1].GetComponent<MessagePopup>();
					if(messagePopup != null){
						messagePopup.AndroidBackClick();
						return false;
					}else if(GlobalData.PlayerData.playerSignInResponseData == null 
						||GlobalData.PlayerData.playerSignInResponseData.play_tutorials.quest_clear){
						// Other popups react to the back action only when sign-in data is missing
						// or the player has cleared the quest tutorial. Otherwise nothing happens
						// and false is still returned.
						AndroidPopupBackCheck popupBackChecker = presentingPopupStack[presentingPopupStack.Count - 1].GetComponent<AndroidPopupBackCheck>();
						if(popupBackChecker != null){
							popupBackChecker.OnBackKeyDown();
						}
					}

					return false;
				}else{
					return true;
				}
			}

			/// <summary>
			/// Removes the top popup immediately, with no shrink tween. It does nothing when no
			/// popup is stacked.
			/// </summary>
			public void ClosePopupWithoutAnimation(){
				try{
					
					if((presentingPopupStack == null || presentingPopupStack.Count <= 0)){
						return;
					}

					// The backdrop goes back to the Default layer before the popup is removed.
					popupBg.layer = (int)GameLayer.Default;
					GameObject lowPopup = presentingPopupStack[presentingPopupStack.Count - 1];
					presentingPopupStack.RemoveAt(presentingPopupStack.Count - 1);
					UnityEngine.Object.Destroy(lowPopup);

					// The header is updated only if a title remains after the removal.
					if(titles != null && titles.Count > 0){
						titles.RemoveAt(titles.Count - 1);
						if(titles.Count > 0){
							SetHeaderText (titles [titles.Count - 1]);
						}
					}

					// The last popup gone fades the backdrop out over 0.25 s. Otherwise the popup
					// underneath is reactivated at its current scale.
					if (presentingPopupStack.Count <= 0) {
						Holoville.HOTween.HOTween.To (popupBg.GetComponent<UISprite> (), 0.25f, new TweenParms ()
					                             .Prop ("alpha",0));
					} else {
						lowPopup = presentingPopupStack [presentingPopupStack.Count - 1];
						lowPopup.SetActive (true);

					}
				}catch(Exception e){
					MyDebug.LogException(e);
				}
			}

			/// <summary>
			/// 戻る処理、ポップアップ
			/// </summary>
			public GameObject ClosePopup (bool popTitle = false)
			{
				try {
					UpdateBadge ();

					// Pops the top popup, shrinks it to zero and destroys it when the tween ends.
					// It then either reopens the popup below and returns it, or, when none remain,
					// reactivates the top page if at least two pages are stacked. It returns null
					// whenever no popup is reopened.
					if ((presentingPopupStack != null && presentingPopupStack.Count > 0)) {
						popupBg.layer = (int)GameLayer.Default;
						GameObject tmpPopup = presentingPopupStack [presentingPopupStack.Count - 1];

						presentingPopupStack.RemoveAt (presentingPopupStack.Count - 1);
						// currentPopup points at the closing popup here and is moved to the one
						// below if another remains.
						currentPopup = tmpPopup;
						Holoville.HOTween.HOTween.To (currentPopup.transform, 0.25f, new TweenParms ()
			                             .Prop ("localScale", Vector3.zero)
			                             .OnStart (MoveOutStart, currentPopup)
			                             .OnComplete (DestroyPrefab, currentPopup));
						// Undoes the depth raise PushInWindowPopup applies when a friendPopup page
						// is on top.
						GameObject highPrefab = GetInstance ().GetPresentingPrefabWithReverseIndex ();
						if(highPrefab != null && highPrefab.gameObject.name.Equals("friendPopup")){
							popupBg.GetComponent<UIPanel>().depth = 109;
						}
						// Tweens the backdrop's whole color, alpha included, to transparent black
						// over 0.25 s.
						Holoville.HOTween.HOTween.To (popupBg.GetComponent<UISprite> (), 0.25f, new TweenParms ()
		                                         .Prop ("color",new Color(0, 0, 0, 0)));
						MyDebug.Log (tmpPopup + "  this.presentingPopupStack.Count:" + presentingPopupStack.Count);

						// Titles are removed only while more than one remains, so the last title
						// is never removed here.
						if (titles != null && titles.Count > 1) {
							titles.RemoveAt (titles.Count - 1);
							SetHeaderText (titles [titles.Count - 1]);
						}

						// The revealed popup is placed at the origin and grows from zero, while
						// the backdrop is tweened to alpha 0.
						if (presentingPopupStack.Count > 0) {
							GameObject lowPopup = presentingPopupStack [presentingPopupStack.Count - 1];
							lowPopup.SetActive (true);
							currentPopup = lowPopup;
							lowPopup.transform.localPosition = new Vector3 (0, 0, 0);
							Holoville.HOTween.HOTween.From (lowPopup.transform, 0.25f, new TweenParms ()
				                                .Prop ("localScale", Vector3.zero)
				                                .OnStart (MoveInStart, lowPopup));
							Holoville.HOTween.HOTween.To (popupBg.GetComponent<UISprite> (), 0.25f, new TweenParms ()
			                                         .Prop ("alpha",0));
							return lowPopup;
						} else {
							// With no popups left, the top page is reset to the origin and
							// reactivated, but only when at least two pages are stacked.
							if (GetPresentingStackCount () > 0) {
								GameObject highPrefab2 = null;

								if (GetPresentingStackCount () > 1) {
									highPrefab2 = presentingUIStack [GetPresentingStackCount () - 1];
									highPrefab2.transform.localPosition = new Vector3 (0, 0, 0);
									highPrefab2.SetActive (true);
									MyDebug.Log ("previousPrefab:" + highPrefab2);
								}
							}
						}
					}
				} catch (Exception e) {
					MyDebug.LogException(e);
				}
				return null;
			}

			/// <summary>
			/// 戻る処理、ポップアップ
			/// </summary>
			public GameObject ClosePopupWithOpenPrevious (bool popTitle = false)
			{
				// Same pop as ClosePopup, with three differences. The revealed popup is tweened to
				// scale one rather than grown from zero. The backdrop takes that popup's layer and
				// returns to alpha 0.85. The friendPopup depth is not changed.
				try {
					UpdateBadge ();
					
					if ((presentingPopupStack != null && presentingPopupStack.Count > 0)) {
						popupBg.layer = (int)GameLayer.Default;
						GameObject tmpPopup = presentingPopupStack [presentingPopupStack.Count - 1];

						presentingPopupStack.RemoveAt (presentingPopupStack.Count - 1);
						currentPopup = tmpPopup;
						Holoville.HOTween.HOTween.To (currentPopup.transform, 0.25f, new TweenParms ()
			                             .Prop ("localScale", Vector3.zero)
			                             .OnStart (MoveOutStart, currentPopup)
			                             .OnComplete (DestroyPrefab, currentPopup));
						Holoville.HOTween.HOTween.To (popupBg.GetComponent<UISprite> (), 0.25f, new TweenParms ()
			                                         .Prop ("color",new Color(0, 0, 0, 0)));
						MyDebug.Log (tmpPopup + "  this.presentingPopupStack.Count:" + presentingPopupStack.Count);
						
						if (titles != null && titles.Count > 1) {
							titles.RemoveAt (titles.Count - 1);
							SetHeaderText (titles [titles.Count - 1]);
						}
						
						if (presentingPopupStack.Count > 0) {
							GameObject lowPopup = presentingPopupStack [presentingPopupStack.Count - 1];
							lowPopup.SetActive (true);
							currentPopup = lowPopup;
							lowPopup.transform.localPosition = new Vector3 (0, 0, 0);

							popupBg.layer = currentPopup.layer;

							Holoville.HOTween.HOTween.To (lowPopup.transform, 0.25f, new TweenParms ()
						                                     .Prop ("localScale", Vector3.one)
						                                     .OnStart (MoveInStart, lowPopup));
							Holoville.HOTween.HOTween.To (popupBg.GetComponent<UISprite> (), 0.25f, new TweenParms ()
							                              .Prop ("alpha",0.85f));

							return lowPopup;
						} else {
							if (GetPresentingStackCount () > 0) {
								GameObject highPrefab2 = null;
								
								if (GetPresentingStackCount () > 1) {
									highPrefab2 = presentingUIStack [GetPresentingStackCount () - 1];
									highPrefab2.transform.localPosition = new Vector3 (0, 0, 0);
									highPrefab2.SetActive (true);
									MyDebug.Log ("previousPrefab:" + highPrefab2);
								}
							}
						}
					}
				} catch (Exception e) {
					MyDebug.LogException(e);
				}
				return null;
			}

			/// <summary>
			/// Blocks all UI input through the UICamera while an animation runs. MoveInComplete and
			/// DestroyPrefab turn it back on.
			/// </summary>
			private void MoveInStart (TweenEvent e)
			{
				GameObject.Find ("UICamera").GetComponent<UICamera> ().enabled = false;
				// 动画开始时的回调
				if(onMoveInStart != null){
					onMoveInStart(e.parms[0] as UnityEngine.GameObject);
				}
			}

			/// <summary>
			/// SetActive does not re-enable the camera, so after a page push the incoming page's
			/// completion turns input back on.
			/// </summary>
			private void MoveOutStart (TweenEvent e)
			{
				GameObject.Find ("UICamera").GetComponent<UICamera> ().enabled = false;
				// 动画开始时的回调
				if(onMoveOutStart != null){
					onMoveOutStart (e.parms[0] as UnityEngine.GameObject);
				}
			}

			/// <summary>
			/// Ends pop animations. The camera is re-enabled first, so input returns even if no
			/// object was passed. A MoveAble's move handler is detached before the object is
			/// destroyed.
			/// </summary>
			private void DestroyPrefab (TweenEvent e)
			{
				try {
					GameObject.Find ("UICamera").GetComponent<UICamera> ().enabled = true;
					if (e.parms.Length <= 0) {
						return;
					}
					GameObject gameObject = e.parms [0] as GameObject;
					if (gameObject.GetComponent<MoveAble> () != null) {
						gameObject.GetComponent<MoveAble> ().RemoveMoveEventHandler ();
					}
					UnityEngine.Object.Destroy (gameObject);
				} catch (Exception e1) {
					MyDebug.LogException(e1);
				}
			}

			/// <summary>
			/// The count is taken once because each ClosePopup removes one entry; with 3 popups,
			/// three calls empty the stack. Each popup is only destroyed when its 0.25 s tween
			/// ends, after this returns.
			/// </summary>
			public void CloseAllPopup ()
			{
				try {
					if (presentingPopupStack == null) {
						return;
					}
					int popupcount = presentingPopupStack.Count;
					for (int i = 0; i < popupcount; i++) {
						ClosePopup ();
					}
				} catch (Exception e) {
					MyDebug.LogException(e);
				}
			}


			/// <summary>
			/// The tween animates the button's scale to the value it already has. It changes
			/// nothing visible and acts as a 0.5 s timer whose completion calls ShowHeaderCollider.
			/// </summary>
			public void HideHeaderCollider ()
			{
				if (headerScript != null) {
					headerScript.btnImage.GetComponent<BoxCollider> ().enabled = false;
					Holoville.HOTween.HOTween.To (headerScript.btnImage.transform, 0.5f, new TweenParms ()
						.Prop ("localScale", headerScript.btnImage.transform.localScale)
						.OnComplete (ShowHeaderCollider));
				}
			}

			/// <summary>
			/// 延长header按钮被遮挡的时间
			/// </summary>
			private void ShowHeaderCollider ()
			{
				if (headerScript != null) {
					headerScript.btnImage.GetComponent<BoxCollider> ().enabled = true;
				}
			}

			public bool haveCommunicationAnimation {
				get {
					return communicationAnimation != null;
				}
			}

			/// <summary>
			/// Sets every BoxCollider under the current page, then uses a same-value scale tween as
			/// a 0.5 s timer that re-enables them all. A false argument therefore blocks touches
			/// for only half a second. A current page is required.
			/// </summary>
			public void SetCurrentPanelCollider (bool enabled)
			{
				GameObject currentPrefab= currentPanel;
				SetCollider (currentPrefab, enabled);
				Holoville.HOTween.HOTween.To (currentPrefab.transform, 0.5f, new TweenParms ()
					.Prop ("localScale", currentPrefab.transform.localScale)
					.OnComplete (SetOldCollider, currentPrefab, true));
			}

			/**
		 * 戻る処理
		 */
			public GameObject PopPrefab (int popCount = 1)
			{
				try {
					UpdateBadge ();
					// Pops popCount pages. If more pages than popCount are stacked, the page that
					// ends up on top is reactivated at the origin and animated in from the left.
					// Otherwise nothing is revealed and null is returned after the removals.
					if (GetPresentingStackCount () > 0) {
						GameObject highPrefab = null;
						BossBattlePage tmpBossBattlePage = null;
						if (GetPresentingStackCount () > popCount) {
							// Leaving a BossBattlePage switches back to the my-page theme and lets
							// later pushes change music again.
							if(currentPanel != null && currentPanel.name == "BossBattlePage"){
								new CriAtomSourceCreator().CreateBGM("BGM_MYPAGE");
								setCanChangeBMG(true);
							}

							// With 4 pages and popCount 2, the revealed page is at index 4 - 3 =
							// 1, and the loop below removes indices 3 and then 2.
							highPrefab = presentingUIStack [GetPresentingStackCount () - (popCount + 1)];
							highPrefab.transform.localPosition = new Vector3 (0, 0, 0);
							highPrefab.SetActive (true);
							currentPanel = highPrefab;
							if (currentPanel.GetComponent<MoveAnimation> ()!= null) {
								currentPanel.GetComponent<MoveAnimation> ().MoveInAnimationFromLeft(currentPanel,MoveInCompleteDelegate,MoveInStartDelegate);
							} else {
								// A revealed BossBattlePage is tweened from its own position, so
								// it does not move; only the start and complete callbacks fire,
								// 0.5 s apart. tmpBossBattlePage is set only in this branch and
								// also selects the exit path below.
								tmpBossBattlePage = currentPanel.GetComponent<BossBattlePage>();
								if(tmpBossBattlePage == null){
									Holoville.HOTween.HOTween.From (currentPanel.transform, 0.5f, new TweenParms ()
					                                .Prop ("localPosition", new Vector3 (-Screen.width*2, 0, 0))
					                                .OnComplete (MoveInComplete, currentPanel)
					                                .OnStart (MoveInStart, currentPanel));
								}else{
									Holoville.HOTween.HOTween.From (currentPanel.transform, 0.5f, new TweenParms ()
											.Prop ("localPosition", currentPanel.transform.localPosition)
											.OnComplete (MoveInComplete, currentPanel)
											.OnStart (MoveInStart, currentPanel));
								}
							}
						}
						GameObject tmpPresentingPrefab = null;
						// Each removal also drops one title, so titles must hold at least popCount
						// entries. After the loop, tmpPresentingPrefab is the lowest of the popped
						// pages, and only that one is animated out and destroyed below.
						for (int i = 0; i < popCount; i++) {
							tmpPresentingPrefab = presentingUIStack [GetPresentingStackCount () - 1];
							presentingUIStack.RemoveAt (GetPresentingStackCount () - 1);

							titles.RemoveAt (titles.Count - 1);
						}
						// Pages with a MoveAnimation run their own exit to the right and are
						// destroyed through DestroyPrefabDelegate. Others slide to x =
						// +2·Screen.width over 0.5 s and are destroyed by DestroyPrefab.
						if(tmpPresentingPrefab.GetComponent<MoveAnimation>() != null){
							tmpPresentingPrefab.GetComponent<MoveAnimation>().MoveOutAnimationToRight(tmpPresentingPrefab,null,MoveOutStartDelegate,DestroyPrefabDelegate);
						}else if(tmpBossBattlePage == null){
							Holoville.HOTween.HOTween.To (tmpPresentingPrefab.transform, 0.5f, new TweenParms ()
			                                     .Prop ("localPosition", new Vector3 (Screen.width*2, 0, 0))
			                                     .OnComplete (DestroyPrefab, tmpPresentingPrefab)
			                                     .OnStart (MoveOutStart, tmpPresentingPrefab));

						} else {
							// The BossBattlePage gets the popped page through ReturnPrefab first.
							// The same-position tween then only delays DestroyPrefab by 0.5 s.
							tmpBossBattlePage.ReturnPrefab(tmpPresentingPrefab);
							
							Holoville.HOTween.HOTween.To (tmpPresentingPrefab.transform, 0.5f, new TweenParms ()
							                              .Prop ("localPosition", tmpPresentingPrefab.transform.localPosition)
							                              .OnComplete (DestroyPrefab)
							                              .OnStart (MoveOutStart, tmpPresentingPrefab));
						}

						// Empty titles leave the header text unchanged.
						if (GetPresentingStackCount () > 0 && titles[titles.Count - 1].Length > 0) {
							SetHeaderText (titles [titles.Count - 1]);
						}
						if (highPrefab != null) {
							Carousel.setCarouselTextByName (highPrefab.name);
						}
						return highPrefab;
					}
				} catch (Exception e) {
					MyDebug.LogException(e);
				}
				return null;
			}

			/**
		 * collider enabled
		 */
			private void SetOldCollider (TweenEvent e)
			{
				SetCollider (e.parms [0] as GameObject, Convert.ToBoolean (e.parms [1]));
			}

			private void SetCollider (GameObject go, bool enabled)
			{
				BoxCollider[] colliders = go.GetComponentsInChildren<BoxCollider> ();
				foreach (BoxCollider collider in colliders) {
					collider.enabled = enabled;
				}
			}

			/**
		 * 本角ページまで戻る
		 */
			public void PopToRoot ()
			{
				// 调整播放背景音乐的算法，并且增加复杂度判定，如果已经播放了MyPage，就不播放
				CriAtomSource bgmCriSource = GameObject.Find("BGM_Sound").GetComponent<CriAtomSource>();
				// Switches to the my-page theme unless it is already the current cue, and lets
				// later pushes change the music again.
				if (bgmCriSource != null
				   && bgmCriSource.cueName != "BGM_MYPAGE"
				    ){
					
					new CriAtomSourceCreator().CreateBGM("BGM_MYPAGE");
					setCanChangeBMG(true);
				}
				try {
					//隐藏popup
					CloseAllPopup ();
					if (GetPresentingStackCount () > 0) {
						int stackCount = GetPresentingStackCount ();
						GameObject tmpPresentingPrefab = null;
						// Everything above the root is destroyed by repeatedly taking index 1.
						// With 4 pages, index 1 is removed three times, leaving only the root.
						for (int i = 1; i < stackCount; i++) {
							tmpPresentingPrefab = presentingUIStack [1];
							presentingUIStack.RemoveAt (1);
							UnityEngine.Object.Destroy (tmpPresentingPrefab);
						}
						// The root is taken off the stack but not destroyed. The stack ends up
						// empty while the root object stays in the scene.
						presentingUIStack.RemoveAt (0);
					}
					if (titles != null) {
						titles.Clear ();
					}
				} catch (Exception e) {
					MyDebug.LogException(e);
				}

			}

			/**
		 * ページ遷移
		 */
			public void SwitchToPrefab (GameObject nPanel, string name)
			{
				try {
					//prefabをキャッシュにまだ保存残されていた場合、すべて削除する
					foreach (var obj in presentingUIStack) {
						Object.Destroy (obj);
					}
					presentingUIStack.Clear ();
					//hide popup
					CloseAllPopup ();
					//ページ迁移
					PushPrefabWithName (nPanel, name);
				} catch (Exception e) {
					MyDebug.LogException(e);
				}
			}

			/**
		 * 背景画像の設定
		 */
			public void SetMainBackgroundImageType(MainBackGroundImageType type, bool isForce = false,int gachaIndex = 0)
			{
				if (mainBackgroundScript != null) {

					mainBackgroundScript.SetMainBackgroundImage (type, isForce,gachaIndex);
				}
			}

			/// <summary>
			/// 隠す場合は.....
			/// </summary>
			/// <param name="hidden">If set to <c>true</c> hidden.</param>
			public void HiddenCurrenBackGround(bool hidden){
				if (mainBackgroundScript != null) {
					mainBackgroundScript.HiddenCurrenBackGround(hidden);
				}
			}

			/// <summary>
			/// set main backGround image sprite
			/// </summary>
			/// <param name="gachaUseBGTop">Gacha use BGT op.</param>
			/// <param name="gachaUseBGBottom">Gacha use BGB ottom.</param>
			public void setGachaBg(List<Sprite> gachaUseBGTop, List<Sprite> gachaUseBGBottom){
				if (mainBackgroundScript != null) {
					mainBackgroundScript.setGachaBg(gachaUseBGTop, gachaUseBGBottom);
				}
			}

			/// <summary>
			/// set main backGround image sprite
			/// </summary>
			/// <param name="gachaUseBGTop">Gacha use BGT op.</param>
			/// <param name="gachaUseBGBottom">Gacha use BGB ottom.</param>
			public void setGachaRstBg(Sprite gachaUseBGTop, Sprite gachaUseBGBottom){
				if (mainBackgroundScript != null) {
					mainBackgroundScript.setGachaRstBg(gachaUseBGTop, gachaUseBGBottom);
				}
			}

			/// <summary>
			/// ヘッダー表示のタイプを設定
			/// </summary>
			public void SetHeaderStyle (HeaderStyle headerStyle)
			{
				if (headerScript != null) {
					headerScript.SetHeaderStytle (headerStyle);
				}
			}

			/// <summary>
			/// ヘッダー内テキストのタイプを設定
			/// </summary>
			public void SetHeaderText (string strTitle)
			{
				// Only changes the label. The titles list is kept by the push and pop methods.
				if (headerScript != null) {
					headerScript.SetTitle (strTitle);
				}
			}



			/// <summary>
			/// フッタータブ情報の表示非表示
			/// </summary>
			public void SetSelectdViewVisible (bool visible)
			{
				if (footerScript != null) {
					footerScript.SetSelectdViewVisible (visible);
				}
			}

			/// <summary>
			/// フッタータブ選択・ページ遷移
			/// </summary>
			public void SwitchPage (FooterButtonID buttonId)
			{
				if (footerScript != null) {
					footerScript.SwitchPage (buttonId);
				}
			}

			/// <summary>
			/// Update Tili Info(ティリー情報の更新)
			/// </summary>
			public void UpdatePlayerData ()
			{
				if (headerScript != null) {
					headerScript.UpdatePlayerData ();
				}
			}


			/// <summary>
			/// 通信可能アニメーションの表示非表示
			/// </summary>
			public void ShowCommunicationAnimation (bool visible)
			{
				try {
					// The indicator is looked up by name and, if absent, created from a battle
					// prefab or a normal prefab, depending on whether coreContainer carries a
					// BattleUIContainer. Renaming it communicationAnimation lets the lookup find
					// it next time.
					if (communicationAnimation == null) {
						communicationAnimation = GameObject.Find ("communicationAnimation");
						if (communicationAnimation == null) {
							Transform coreSceneContainer = GameObject.Find ("coreContainer").transform;
							BattleUIContainer gameObj = coreSceneContainer.GetComponent<BattleUIContainer> ();
							if (gameObj != null) {
								communicationAnimation = (GameObject)Object.Instantiate (Resources.Load ("prefab/battleCommunicationAnimation"));
								communicationAnimation.layer = (int)GameLayer.BattleUI;
								communicationAnimation.transform.parent = coreSceneContainer;
								communicationAnimation.transform.localPosition = new Vector3 (260, -425, 0);
								communicationAnimation.transform.localScale = new Vector3 (1, 1, 1);
							}else{
								communicationAnimation = (GameObject)Object.Instantiate (Resources.Load ("prefab/communicationAnimation"));
								communicationAnimation.layer = (int)GameLayer.Popup;
								communicationAnimation.transform.parent = GameObject.Find ("UIContainer").transform;
								communicationAnimation.transform.localPosition = new Vector3(-250, 270, 0);
							}

							communicationAnimation.name = "communicationAnimation";
						}
						if (communicationAnimation != null) {
							communicationAnimationScript = communicationAnimation.GetComponent<CommunicationAnimation> ();
						}
					}

					if (visible) {
						// Showing turns the back key off and remembers doing so. Hiding turns it
						// back on only in that case, so if other code had already disabled the
						// back key, showing and hiding leaves it disabled.
						if (disableAndroidBack == false) {
							changeDisableAndroidBackStatus = true;
							disableAndroidBack = true;
						}
						communicationAnimationScript.StartAnimation ();
					} else {
						if(changeDisableAndroidBackStatus){
							disableAndroidBack = false;
							changeDisableAndroidBackStatus = false;
						}
						communicationAnimationScript.StopAnimation ();
					}
				} catch (Exception e) {
					MyDebug.LogException(e);			
				}
			}

			public void ShowBattleCommunication(bool visible, string tips)
			{
				if (visible) {
					// Tutorial players get the longLoading prefab and everyone else gets
					// newLoading with the tips text. An existing overlay is reused as it is, so
					// tips are set only when the overlay is first created.
					if (battleLoadingObj == null && TutorialController.getInstance().isTutorialPlayer()) {
						battleLoadingObj = (GameObject)Object.Instantiate (Resources.Load ("prefab/longLoading"));
					} else if ( battleLoadingObj == null){
							battleLoadingObj = (GameObject)Object.Instantiate (Resources.Load ("prefab/newLoading"));
							newLoading loadScript = battleLoadingObj.gameObject.GetComponent<newLoading>();
							loadScript.tipsDescrption.text = tips;
					}
					battleLoadingObj.name = "BattleLoading";
					battleLoadingObj.transform.parent = GameObject.Find ("UICamera").transform ;
					battleLoadingObj.transform.localScale = new Vector3 (1, 1, 1);
					battleLoadingObj.transform.localPosition = new Vector3(0, 0, 0);
				} else {
					if (battleLoadingObj != null) {
						// Once destroyed, the field compares equal to null under Unity's object
						// equality, so a later show creates a new overlay.
						Object.Destroy(battleLoadingObj);
					}
				}
			}
			/// <summary>
			/// メッセージボックスポップアップを表示する
			/// </summary>
			public MessagePopup ShowMessagePopup (int buttonCount, string title, string message,
				MessagePopup.ButtonClickedCallback clickedEvent = null,string errorCode = null,bool atLayer = false)
			{

				MyDebug.Log(title);
				// Builds a MessagePopup from its prefab and pushes it; atLayer routes the push
				// through PushInWindowPopupAtLayer. The error code label is shown only for the
				// unit API error title with a non-null code.
				GameObject popup = (GameObject)Object.Instantiate (Resources.Load ("prefab/MessagePopup"));
				popup.name = "popup";
				popup.transform.localPosition = new Vector3 (0, 0, 0);
				popup.transform.localScale = new Vector3 (1, 1, 1);
				MessagePopup messagePopup = popup.GetComponent<MessagePopup> ();
				messagePopup.popupClickedEvent = clickedEvent;
				if(LanguageJP.UnitApiErrorTitle.Equals(title) && errorCode != null){
					messagePopup.setErrorCodeLabelActive(errorCode);
				}
				messagePopup.SetPopupStyle (title, message, buttonCount);

				if(!atLayer){
					PushInWindowPopup (popup, new Vector3 (0, 0, 0), new Vector3 (1, 1, 1));
				}else{
					PushInWindowPopupAtLayer (popup, new Vector3 (0, 0, 0), new Vector3 (1, 1, 1));
				}

				return messagePopup;
			}

			/// <summary>
			/// MessagePopup表示(クエスト特攻専用ボタンテキスト指定あり)
			/// </summary>
			public MessagePopup ShowQuestSpecialConditionPopup (int buttonCount, string title, string message,
				MessagePopup.ButtonClickedCallback clickedEvent,string errorCode,bool atLayer = false)
			{
				
				// Same as the button-count ShowMessagePopup, except for the style setter used and
				// that no error code label is handled.
				GameObject popup = (GameObject)Object.Instantiate (Resources.Load ("prefab/MessagePopup"));
				popup.name = "popup";
				popup.transform.localPosition = new Vector3 (0, 0, 0);
				popup.transform.localScale = new Vector3 (1, 1, 1);
				MessagePopup messagePopup = popup.GetComponent<MessagePopup> ();
				messagePopup.popupClickedEvent = clickedEvent;
				messagePopup.SetQuestSpecialConditionPopupStyle (title, message, buttonCount);
				
				if(!atLayer){
					PushInWindowPopup (popup, new Vector3 (0, 0, 0), new Vector3 (1, 1, 1));
				}else{
					PushInWindowPopupAtLayer (popup, new Vector3 (0, 0, 0), new Vector3 (1, 1, 1));
				}
				
				return messagePopup;
			}

			/**
		 * MessagePopup表示
		 */
			public MessagePopup ShowMessagePopup (string title, string message, string okbuttonLblText,
			                                     MessagePopup.ButtonClickedCallback clickedEvent = null,bool atLayer = false, int Size = 0, Color tagColor = new Color())
			{
				GameObject popup = (GameObject)Object.Instantiate (Resources.Load ("prefab/MessagePopup"));
				popup.name = "popup";
				popup.transform.localPosition = new Vector3 (0, 0, 0);
				popup.transform.localScale = new Vector3 (1, 1, 1);
				MessagePopup messagePopup = popup.GetComponent<MessagePopup> ();
				// Single-button variant with custom OK text. Size and tagColor go to the style
				// setter. The two gift labels use one font at size 46, any other text uses another
				// font at 34, and MakePixelPerfect then resizes the label to its content.
				messagePopup.SetPopupStyle (title, message, 1, Size, tagColor);
				messagePopup.OkBtnLabelText = okbuttonLblText;
				if(okbuttonLblText.Equals(LanguageJP.MyPage_Gift_Notify_Close) || okbuttonLblText.Equals(LanguageJP.MyPage_Gift_Detail_OK))
				{
					messagePopup.lblOkConfirm.trueTypeFont = Resources.Load<Font>("Font/saofontregularv1");
					messagePopup.lblOkConfirm.fontSize =46;
				}
				else
				{
					messagePopup.lblOkConfirm.trueTypeFont = Resources.Load<Font>("Font/RodinNTLGPro-B");
					messagePopup.lblOkConfirm.fontSize =34;
				}
				messagePopup.lblOkConfirm.MakePixelPerfect();
				messagePopup.popupClickedEvent = clickedEvent;
				if(!atLayer){
					PushInWindowPopup (popup, new Vector3 (0, 0, 0), new Vector3 (1, 1, 1));	
				}else{
					PushInWindowPopupAtLayer (popup, new Vector3 (0, 0, 0), new Vector3 (1, 1, 1));
				}
				
				return messagePopup;
			}

			/// <summary>
			/// Hides the header and footer.
			/// </summary>
			/// <param name="hidden">If set to <c>true</c> hidden.</param>
			public void HideHeaderAndFooter(bool hidden)
			{
				// Hiding moves the header and footer to z = -20000 and showing moves them to z =
				// 1. Only during a special quest are they also deactivated, because each unbraced
				// if governs just the SetActive line after it.
				if (headerView != null) 
				{   if(PlayerSceneData.GetInstance().isQuestSpecial)
					headerView.SetActive (!hidden);

					var positionheader = headerView.transform.localPosition;
					if (hidden) {
						positionheader.z = -20000;
					} else {
						positionheader.z = 1;
					}
					headerView.transform.localPosition = positionheader;
				}
				if (footerView != null) {
					if(PlayerSceneData.GetInstance().isQuestSpecial)
					footerView.SetActive (!hidden);

					var positionfooter = footerView.transform.localPosition;
					if (hidden) {
						positionfooter.z = -20000;
					} else {
						positionfooter.z = 1;
					}
					footerView.transform.localPosition = positionfooter;
				}
				footerHeaderVisible = !hidden;
			}

			/// <summary>
			/// Hides the footer.
			/// </summary>
			/// <param name="hidden">If set to <c>true</c> hidden.</param>
			public void HideFooter(bool hidden)
			{
				// Same z-based hiding as HideHeaderAndFooter, for the footer only.
				// footerHeaderVisible is left unchanged.
				if (footerView != null) {
					if(PlayerSceneData.GetInstance().isQuestSpecial)
					footerView.SetActive (!hidden);

					var positionfooter = footerView.transform.localPosition;
					if (hidden) {
						positionfooter.z = -20000;
					} else {
						positionfooter.z = 1;
					}
					footerView.transform.localPosition = positionfooter;
				}
			}

			/// <summary>
			/// Returns 0 after Dispose, whereas GetPresentingStackCount returns -1.
			/// </summary>
			public int GetPresentingPopupStackCount ()
			{
				if ((presentingPopupStack != null)) {
					return presentingPopupStack.Count;
				}
				return 0;
			}
				
			/// <summary>
			/// True while currentPopup refers to a popup. The close methods move that reference
			/// rather than clearing it.
			/// </summary>
			public bool havePopup {
				get {
					return currentPopup != null;
				}
			}

			/// <summary>
			/// Destroys and removes the top page but never the root. Titles, currentPanel and the
			/// header are left unchanged.
			/// </summary>
			public void removeFromUIListAtLast()
			{
				if (presentingUIStack.Count > 1) {
						UnityEngine.Object.Destroy (presentingUIStack [presentingUIStack.Count - 1]);
						presentingUIStack.RemoveAt (presentingUIStack.Count - 1);
				}
			}

			/// <summary>
			/// Counterparts of the HOTween handlers for pages with their own MoveAnimation, which
			/// passes the GameObject directly instead of a TweenEvent.
			/// </summary>
			private void MoveInCompleteDelegate(GameObject go){
				if (headerView != null) {
					headerScript.btnImage.GetComponent<BoxCollider> ().enabled = true;
				}
				GameObject.Find ("UICamera").GetComponent<UICamera> ().enabled = true;
				// 动画完成的回调代理
				if(onMoveInComplete != null){
					onMoveInComplete(go);
				}
			}

			/// <summary>
			/// Unlike SetActive, this re-enables the UICamera before deactivating the page and
			/// notifying listeners.
			/// </summary>
			private void MoveOutCompleteDelegate(GameObject go){
				GameObject.Find ("UICamera").GetComponent<UICamera> ().enabled = true;
				go.SetActive(false);
				// 动画完成的回调代理
				if(onMoveOutComplete != null){
					onMoveOutComplete(go);
				}
			}

			private void MoveInStartDelegate(GameObject go){
				GameObject.Find ("UICamera").GetComponent<UICamera> ().enabled = false;
				// 动画开始时的回调
				if(onMoveInStart != null){
					onMoveInStart (go);
				}
			}

			private void MoveOutStartDelegate(GameObject go){
				GameObject.Find ("UICamera").GetComponent<UICamera> ().enabled = false;
				// 动画开始时的回调
				if(onMoveOutStart != null){
					onMoveOutStart (go);
				}
			}

			/// <summary>
			/// Used by PopPrefab's MoveAnimation exit. It detaches a MoveAble's move handler before
			/// destroying the page.
			/// </summary>
			private void DestroyPrefabDelegate(GameObject go){
				if (go.GetComponent<MoveAble> () != null) {
					go.GetComponent<MoveAble> ().RemoveMoveEventHandler ();
				}
				UnityEngine.Object.Destroy (go);
			}

			/// <summary>
			/// Only fades the shared popup backdrop to alpha 0.6, or back to 0, over 0.1 s. It
			/// changes no colliders and does not touch the UICamera.
			/// </summary>
			public void DisableUserInterface(bool disable){
				if (disable) {
					Holoville.HOTween.HOTween.To (popupBg.GetComponent<UISprite> (), 0.1f, new TweenParms ()
					                              .Prop ("alpha",0.6f));
				} else {
					Holoville.HOTween.HOTween.To (popupBg.GetComponent<UISprite> (), 0.1f, new TweenParms ()
						                              .Prop ("alpha",0f));
				}
			}

			/// <summary>
			/// Pushed with the default popup path at the origin and scale one. The AtLayer variant
			/// is not used here.
			/// </summary>
			public void ShowAccountExceptionMsgPopup(string title, string message, AccountExceptionMsgPopup.ButtonClickedCallback popupClickedEvent){
				GameObject popup = (GameObject)Object.Instantiate(Resources.Load("prefab/AccountExceptionMsgPopup"));
				AccountExceptionMsgPopup accountPopup = popup.GetComponent<AccountExceptionMsgPopup> ();
				accountPopup.SetPopupStyle (title, message);
				accountPopup.popupClickedEvent = popupClickedEvent;
				PushInWindowPopup(popup, new Vector3(0, 0), new Vector3(1, 1));
			}

			/// <summary>
			/// Restarts the app.
			/// </summary>
			public void RestartApp(){
				// SDK state is torn down before the splash scene loads.
				SDKTool.Instance().DestroySelf();
				SceneManager.GetInstance().LoadSplash();
			}
		}
	}
}
