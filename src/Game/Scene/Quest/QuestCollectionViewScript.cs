/*
 * Quest collection screen for one chapter. It receives list and title before Start, and Start
 * configures the grid and subscribes to SceneController move events. When it moves in, it sets the
 * background, listens for viewWillDisappearCallback, loads the party leader's spine animation and
 * fades in the map background. When the move-in ends it slides the header into view. The header
 * hide tween ends in RestQuestHeaderPosition, which either resumes the pending quest on item or
 * replays the navigation kept in returnType. OnDestroy removes every subscription.
 */
using Game.Scene.Common;
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Game.Scene;
using Game.Scene.Quest;
using Game.BusinessEntities;
using Game.Api;
using Game.Language;
using Holoville.HOTween;
using TUT = Game.Scene.Tutorial;

namespace Game.Scene.Quest
{
	public class QuestCollectionViewScript : MonoBehaviour
	{
		/// <summary>
		/// Chapter item waiting to continue a quest selection; set by the item's isFull and cleared
		/// after it is resumed or when the view is dismissed.
		/// </summary>
		public QuestChapterSelectItem item;

		public bool isForSpecial = false;

		private BEPlayerCharacterInfo partyCharacter;
		public List<CollectionViewWithHeaderGridCellEntity> list;
		public String title;
		public UILabel titleLabel;
		public GameObject collectionView;
		public GameObject collectionHeader;
		private GameObject spineAnimation;
		public GameObject bg;
		
		private CommonReturnType returnType;
		private CollectionViewWithHeaderScript script;

		/// <summary>
		/// Replays navigation postponed until the header is hidden; None and unlisted types only
		/// unsubscribe. The header and footer are looked up by object name on each call.
		/// </summary>
		private void ViewDidDisappear()
		{
			SceneController.GetInstance().viewWillDisappearCallback -= this.ViewWillDisappear; 
			switch(returnType) {
			case CommonReturnType.HeaderReturn: {
					GameObject header = GameObject.Find ("header");
					header.GetComponent<Header> ().OnReturnButtonClicked ();
				}
				break;
			case CommonReturnType.FooterQuest: {
					GameObject footer = GameObject.Find ("footer");
					footer.GetComponent<Footer> ().OnQuestClicked ();
				}
				break;
			case CommonReturnType.FooterInventry: {
					GameObject footer = GameObject.Find ("footer");
					footer.GetComponent<Footer> ().OnInventryClicked ();
				}
				break;
			case CommonReturnType.FooterShop: {
					GameObject footer = GameObject.Find ("footer");
					footer.GetComponent<Footer> ().OnShopClicked ();
				}
				break;
			case CommonReturnType.FooterUnit: {
					GameObject footer = GameObject.Find ("footer");
					footer.GetComponent<Footer> ().OnUnitClicked ();
				}
				break;
			case CommonReturnType.FooterFriend: {
					GameObject footer = GameObject.Find ("footer");
					footer.GetComponent<Footer> ().OnFriendClicked ();
				}
				break;
			case CommonReturnType.FooterGacha: {
					GameObject footer = GameObject.Find ("footer");
					footer.GetComponent<Footer> ().OnGachaClicked ();
				}
				break;
			case CommonReturnType.FooterMypage: {
					GameObject footer = GameObject.Find ("footer");
					footer.GetComponent<Footer> ().OnMypageClicked ();
				}
				break;
			default:
				break;
			}
		}

		/// <summary>
		/// With None the navigation is postponed: any pending item is dropped, allowClick is
		/// released when the top script holds an item, and hiding the header later reaches
		/// ViewDidDisappear through RestQuestHeaderPosition. Any other type navigates at once.
		/// </summary>
		public void ViewWillDisappear(CommonReturnType type)
		{
			returnType = type;

			if (type == CommonReturnType.None) {
				
				if (QuestTopScript._sharedScript != null && QuestTopScript._sharedScript.item != null){
					QuestChapterSelectItem.allowClick = true;
				}
				
				item = null;
				SetHeaderVisible (false);
				
			} else {
				ViewDidDisappear();
			}
		}
		
		// Use this for initialization
		void Start() {
			//create awesomeView
			script = this.collectionView.GetComponent<CollectionViewWithHeaderScript>();
			// The default cell height of 120 applies to quest cells; the description cells built
			// by the chapter item use 100.
			script.pinsHeader = true;
			
			// set default values
			script.cellWidth = 600f;
			script.cellHeight = 120f;
			
			script.headerHeight = 50f;
			
			// set the entities
			script.entities = list;
			
			// set header label
			titleLabel.text = title;
			
			// Event sign up
			SceneController.GetInstance().onMoveInStart += this.ViewMoveInStart;
			// These three subscriptions last for the component's lifetime and are removed in
			// OnDestroy.
			SceneController.GetInstance().onMoveInComplete += this.ViewMoveInEnd;
			SceneController.GetInstance().onMoveOutStart += this.ViewMoveOutStart; 
		}

		/// <summary>
		/// Uses the first party member at the leader position; if none is found it falls back to
		/// CharacterInfoFromID(0, false).
		/// </summary>
		private void SetPartyCharacter() {
			List<BEPlayerCharacterInfo> playerPartyCharacters = BEPlayerInfoManager.GetPlayerInfo(true).partyCharacters;
			partyCharacter = null;
			foreach (BEPlayerCharacterInfo partCharacter in playerPartyCharacters) {
				if (partCharacter.partyPosition == BEPlayerCharacterInfo.partyLeaderPosition) {
					partyCharacter = partCharacter;
					break;
				}
			}

			if (partyCharacter == null) {
				MyDebug.Log("ERROR: NO PARTY LEADER FOUND. USING HERO INSTEAD");
				partyCharacter = BEPlayerCharacterInfo.CharacterInfoFromID(0, false);
			}
		}
		
		public void RewardBtnClicked(){
			// The chapter id comes from PlayerSceneData.tempCharpterId, which the chapter item
			// sets before pushing this view.
			string url = String.Format(WebViewLinks.WEB_NORMAL_REWARD_URL, PlayerSceneData.GetInstance().tempCharpterId);

			GameObject viewPrefab = (GameObject)Instantiate(UnityEngine.Resources.Load("prefab/WebViewPresenter"));
			WebViewPresenterScript popup = viewPrefab.GetComponent<WebViewPresenterScript>();
			popup.requestUrl = WebViewLinks.getWebViewBaseUrl() + url + WebViewLinks.getAccessToken(true);
			popup.setTitleActive(LanguageJP.WEB_REWORD_TITLE);

			SceneController.GetInstance().PushInWindowPopupAtLayer(viewPrefab, Vector3.zero, new Vector3(1f, 1f, 1f));
		}
		
		/// <summary>
		/// Destroys any previous animation first, so repeated move-ins do not stack copies. The
		/// temporary SpineProcessing component is removed once it has produced the animation, which
		/// is then attached under the header.
		/// </summary>
		public IEnumerator CreateWormSpineWorm() {
			SetPartyCharacter();
			if (spineAnimation != null) {
				Destroy(spineAnimation);
			}
			
			SpineProcessing processor = gameObject.AddComponent<SpineProcessing>();
			yield return StartCoroutine(processor.CreateSpineLeader(partyCharacter));
			spineAnimation = processor.spineAnimation;
			Destroy(processor);

			spineAnimation.layer = 11;
			spineAnimation.transform.parent = collectionHeader.transform;
			spineAnimation.transform.localScale = Vector3.one;
			spineAnimation.transform.localPosition = new Vector3(-168.2f, -133.5f, -1f);
			yield return 1;
		}

		void OnDestroy()
		{
			// When the scene controller is already gone, there is nothing to unsubscribe from or
			// restyle.
			if(SceneController.sharedInstance == null) {
				return;
			}

			SceneController.GetInstance().SetHeaderStyle(HeaderStyle.ArcStyle);

			SceneController.GetInstance().onMoveInStart -= this.ViewMoveInStart; 
			SceneController.GetInstance().onMoveOutStart -= this.ViewMoveOutStart; 
			SceneController.GetInstance().onMoveInComplete -= this.ViewMoveInEnd; 
			SceneController.GetInstance().viewWillDisappearCallback -= this.ViewWillDisappear; 
		}
		
		// view events
		public void ViewMoveInStart(GameObject go)
		{
			// Move events are broadcast for every view, so events for other objects are ignored.
			if(this.gameObject != go) {
				return;
			}

			//check the process show the Background.
			SceneController.GetInstance ().SetMainBackgroundImageType (MainBackGroundImageType.CommonBgWithRotate);

			SceneController.GetInstance().HideHeaderAndFooter(false);
			// Subscribed on each move-in and removed on move-out start, in ViewDidDisappear and in
			// OnDestroy; removing an absent delegate is a no-op in C#.
			SceneController.GetInstance().viewWillDisappearCallback  += this.ViewWillDisappear;
			StartCoroutine(LoadSpineAnimation());
			// The header style is changed only while this view is the top of the presenting stack.
			if (SceneController.GetInstance().presentingUIStack != null && 
				SceneController.GetInstance().presentingUIStack.Count > 0 &&
				SceneController.GetInstance().presentingUIStack[SceneController.GetInstance().presentingUIStack.Count - 1].GetComponent<QuestCollectionViewScript>() != null) {
				SceneController.GetInstance().SetHeaderStyle(HeaderStyle.QuestChapterStyle);
			}

			StartCoroutine(GetMap());
		}

		/// <summary>
		/// The panel stays at alpha 0 until the texture arrives, then fades to 1 over one second.
		/// The asset key is the background id cached by the chapter item's
		/// getQuestBattleBackgroundId, so that must run before this coroutine.
		/// </summary>
		public IEnumerator GetMap() {
			var background = bg.GetComponent <UI2DSprite>();
			var panel = background.parent.GetComponent <UIPanel>();
			panel.alpha = 0;
			int questBackground = QuestInfoCacheManager.m_quest_battle_background_id;

			var assetSprite =  gameObject.AddComponent <AssetSprite>();
			yield return StartCoroutine(assetSprite.Create(questBackground.ToString(), questBackground.ToString(), ResourceType.map));

			var tex2d = assetSprite.texture2D as Texture;
			var sp = Sprite.Create (tex2d as Texture2D, new Rect(0, 0, tex2d.width, tex2d.height), new Vector2(0.5f, 0.5f));
			background.sprite2D = sp;
			background.width = background.height = 1024;
			background.depth = -10;
			background.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
			HOTween.To(panel, 1f, new TweenParms().Prop("alpha", 1));
		}
		
		// animation event 
		public void ViewMoveInEnd(GameObject go)
		{
			if(go != this.gameObject) {
				return;
			}
			if (TUT.TutorialController.getInstance().currentPage == "Q0040" && !PlayerSceneData.GetInstance().questIsInSpecial) {
				TUT.TutorialController.TutorialSecond(TUT.TutorialSecondPageType.Quest);
			}
			
			
			if (SceneController.GetInstance().presentingUIStack != null && 
			    SceneController.GetInstance().presentingUIStack.Count > 0 &&
			    SceneController.GetInstance().presentingUIStack[SceneController.GetInstance().presentingUIStack.Count - 1].GetComponent<QuestCollectionViewScript>() != null) {
				SceneController.GetInstance().SetHeaderStyle(HeaderStyle.QuestChapterStyle);
			}
			collectionHeader.SetActive(true);
			SetHeaderVisible(true);
		}

		public void ViewMoveOutStart(GameObject go)
		{
			// A null object applies to every view; any other object must be this one.
			if(go != null && go != this.gameObject) {
				return;
			}
			SceneController.GetInstance().viewWillDisappearCallback -= this.ViewWillDisappear;
		}
		
		public void ViewMoveOutEnd(GameObject go)
		{
			if(go != null && go != this.gameObject) {
				return;
			}
			SceneController.GetInstance().onMoveOutComplete -= this.ViewMoveOutEnd;
		}

		/// <summary>
		/// Runs when the header hide tween completes. The header is deactivated and put back at its
		/// shown y of 341, so the next show tween starts from there.
		/// </summary>
		private void RestQuestHeaderPosition()
		{
			if (item != null) {
				item.ContinueStepsAfterClickingQuest();
				item = null;
			} else {
				ViewDidDisappear();
			}
			
			collectionHeader.SetActive (false);
			collectionHeader.transform.localPosition = new Vector3 (0f, 341f, 0f);
		}

		/// <summary>
		/// Shown at y 341 and hidden at y 600, each over 0.2 seconds. Showing calls CompleteHandler
		/// at the end with true; hiding calls it at the start with false, so the spine is destroyed
		/// right away, and ends in RestQuestHeaderPosition.
		/// </summary>
		public void SetHeaderVisible(bool visible)
		{
			if (visible) {
				HOTween.To (this.collectionHeader.transform, 
				            0.2f, 
				            new TweenParms ().Prop ("localPosition", new Vector3 (0f, 341f, 0f)).OnComplete (this.CompleteHandler, visible));
			} else {
				HOTween.To (this.collectionHeader.transform, 
				            0.2f, 
				            new TweenParms ().Prop ("localPosition", new Vector3 (0f, 600f, 0f)).OnComplete (this.RestQuestHeaderPosition).OnStart (this.CompleteHandler, visible));
			}
		}
		
		private void CompleteHandler(TweenEvent e)
		{

			if (spineAnimation == null) {
				return;
			}

			// The first tween parameter is the bool passed to OnComplete or OnStart in
			// SetHeaderVisible.
			bool visible = (bool)(((object[])e.parms)[0]);
			
			if (visible) {
				spineAnimation.SetActive(true);
				spineAnimation.layer = 11;
			} else {
				Destroy(spineAnimation);
			}
		}
		
		/// <summary>
		/// Quest results are checked only after the leader animation exists.
		/// </summary>
		private IEnumerator LoadSpineAnimation() {
			yield return StartCoroutine(CreateWormSpineWorm());

			script.CheckForQuestResult();
		}
		
	}	
}
