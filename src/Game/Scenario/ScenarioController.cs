/*
 * Runs a story scene over the current screen in two halves. LoadScenarioForScene, or
 * LoadScenarioForQuest after it picks a start or end story from battle data, saves the playing BGM
 * cue and disables input and cameras. It then fades in a full-screen popup background, and when
 * that tween ends it hides the main UI roots and loads "ScenarioPanel" additively. Close chooses
 * the BGM to resume and starts the return chain of tween callbacks. That chain destroys the story
 * engine objects, fades the background out, re-enables input and finally calls delegateFunction.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Game.Scene.Common;
using Game.Scene;
using Game.Scene.Quest;
using Game.Scene.Tutorial;
using Game.Scenario;
using Game.MasterEntities;
using Game.GlobalData;
using Utage;

namespace Game.Scenario
{
	public class ScenarioController 
	{

		private static ScenarioController sharedInstance = null;

		public string loadingSceneName;
		public int loadingVersion;

		/// <summary>
		/// Full-screen sprite under UIContainer, created on the first fade-out and reused, so later
		/// scenarios tween the same object.
		/// </summary>
		GameObject popupBg;
		/// <summary>
		/// Called with an empty string once the return fade has finished, or at once when a quest
		/// has no story to show.
		/// </summary>
		public delegate void ScenarioFunctionDel(string msg);
		public ScenarioFunctionDel delegateFunction;
		public bool forStart;
		/// <summary>
		/// Makes Close run the return chain only once per LoadScenarioForScene; it is cleared as
		/// soon as Close starts fading back.
		/// </summary>
		public bool isInScenario = false;
		public string bgmName;

		/// <summary>
		/// Static because GameObject.Find only returns active objects, so once these roots are
		/// deactivated these references are the only way back to them.
		/// </summary>
		private static GameObject coreContainer;
		private static GameObject footer;
		private static GameObject header;

		public static ScenarioController GetInstance()
		{
			if(sharedInstance == null)
			{
				sharedInstance = new ScenarioController();
			}

			return sharedInstance;
		}

		public void beginFadeOut()
		{
			if (popupBg == null)
			{
				popupBg = InstantiateUtil.InstantiateObject("PopupBgScenario", "prefab/PopupBg", Vector3.zero, Vector3.one, GameObject.Find("UIContainer").transform, false);
			}
			// Starts nearly transparent, so the 1-second tween fades it up from 0.01 to opaque
			// even when the previous fade-in left it at alpha 0.
			popupBg.GetComponent<UISprite>().alpha = 0.01f;

			UISprite fadeTarget = popupBg.GetComponent<UISprite>();

			HOTween.To(fadeTarget, 1.0f, new TweenParms().Prop("alpha", 1).OnComplete(FadeOutComplete));	
		}

		private void FadeOutComplete()
		{

			if (GameObject.Find("coreContainer") != null)
			{
				coreContainer = GameObject.Find ("coreContainer");
				GameObject.Find ("coreContainer").SetActive (false);
			}
			if (GameObject.Find ("footer") != null)
			{
				footer = GameObject.Find ("footer");
				GameObject.Find ("footer").SetActive (false);
			}
			if (GameObject.Find("header") != null)
			{
				header = GameObject.Find ("header");
				GameObject.Find ("header").SetActive (false);
			}
			Application.LoadLevelAdditive("ScenarioPanel");

		}

		private void WindowShown(){
		}

		/// <summary>
		/// With a MessageWindow, its Node2D fades to transparent and FadeInComplete follows, and
		/// the code still goes on to fade LayerManager, whose callback restores the UI roots.
		/// Without a MessageWindow but with an AdvEngine, both steps run at once with no fade.
		/// </summary>
		private void BeginFadeIn()
		{
			GameObject scenarioObject = GameObject.Find("MessageWindow");

			if (scenarioObject != null) {
				Node2D node2d = scenarioObject.GetComponent<Node2D> ();

				if (node2d != null) {
					HOTween.To (node2d, 1.0f, new TweenParms ().Prop ("LocalColor", new Color (1, 1, 1, 0)).OnComplete (FadeInComplete));	
				}
			}
			else if(GameObject.Find("AdvEngine") != null)
			{
				FadeInComplete ();	

				FadeInCompleteTemp();

				return;
			}
			scenarioObject = GameObject.Find("LayerManager");

			if (scenarioObject != null)
			{
				Node2D node2d = scenarioObject.GetComponent<Node2D>();

				if (node2d != null) {
					HOTween.To (node2d, 1.0f, new TweenParms ().Prop ("LocalColor", new Color (1, 1, 1, 0)).OnComplete (FadeInCompleteTemp));	
				}
			}
		}

		/// <summary>
		/// Clears the static references after reactivating the roots, so the next scenario caches
		/// fresh ones.
		/// </summary>
		private void FadeInCompleteTemp()
		{
			if (coreContainer != null)
			{
				coreContainer.SetActive(true);
			}
			if(footer != null)
			{
				footer.SetActive(true);
			}
			if(header != null)
			{
				header.SetActive(true);
			}
			coreContainer = null;
			footer = null;
			header = null;
		}
		/// <summary>
		/// Destroys the story engine objects and then fades the popup background to 0.
		/// FadeInComplete2 is reached from here only when a popup background exists.
		/// </summary>
		private void FadeInComplete()
		{
			GameObject scenarioObject = GameObject.Find("AdvEngine");
			
			if (scenarioObject != null) {
				GameObject.Destroy (scenarioObject);
			}
			
			scenarioObject = GameObject.Find("AdvEngine Starter");
			
			if (scenarioObject != null) {
				GameObject.Destroy (scenarioObject);
			}
			
			scenarioObject = GameObject.Find ("Manageres");
			
			if (scenarioObject != null) {
				GameObject.Destroy (scenarioObject);
			}
			
			if (popupBg != null)
			{
				UISprite fadeTarget = popupBg.GetComponent<UISprite>();

				HOTween.To(fadeTarget, 1.0f, new TweenParms().Prop("alpha", 0).OnComplete(FadeInComplete2));	
			}


		}

		private void FadeInComplete2()
		{

			if (GameObject.Find ("EffectContainer") != null)
			{
				GameObject.Find ("EffectContainer").GetComponent<TouchEffectCreator> ().enabled = true;
			}
			GameObject.Find ("UICamera").GetComponent<UICamera> ().enabled = true;
			if (GameObject.Find ("Main Camera") != null)
			{
				GameObject.Find ("Main Camera").GetComponent<Camera> ().enabled = true;	
			}

			if (delegateFunction != null)
			{
				delegateFunction("");
			}

		}

		// 특정 문구에서 특정 씬으로 전환시켜 줌.
		public void LoadScenarioForScene(string sceneName, int version = -1)
		{
			bgmName = GameObject.Find("SoundContainer").transform.FindChild("BGM_Sound").GetComponent<CriAtomSource>().cueName; 

			isInScenario = true;

			loadingVersion = version;
			loadingSceneName = sceneName;

			// The fade runs as a tween, so touches and cameras are disabled in this same frame,
			// before the screen is covered, and stay off until FadeInComplete2.
			beginFadeOut();

			if (GameObject.Find ("EffectContainer") != null)
			{
				GameObject.Find ("EffectContainer").GetComponent<TouchEffectCreator> ().enabled = false;
			}
			GameObject.Find ("UICamera").GetComponent<UICamera> ().enabled = false;
			if (GameObject.Find ("Main Camera") != null)
			{
				GameObject.Find ("Main Camera").GetComponent<Camera> ().enabled = false;		
			}
		}

		/// <summary>
		/// A story id of zero or less, or a null story entry, skips the scenario and goes straight
		/// to FadeInComplete2, so delegateFunction still fires.
		/// </summary>
		public void LoadScenarioForQuest(bool isStart)
		{
			forStart = isStart;
			if (isStart) //시작 시나리오 확인.
			{
				if (BattleData.battleResponsData.battleQuest.m_start_story_id <= 0)
				{
					FadeInComplete2();
					return;
				}
				MQuestStory story = (MQuestStory)GlobalData.MasterData.queststoryHb[BattleData.battleResponsData.battleQuest.m_start_story_id];
				if (story == null){
					FadeInComplete2();
					return;
				}
				LoadScenarioForScene (story.file_name);
			}
			else // 종료 시나리오 확인.
			{
				if (BattleEnemyDropManager.quest_info.m_end_story_id <= 0)
				{
					FadeInComplete2();
					return;	
				}
				MQuestStory story = (MQuestStory)GlobalData.MasterData.queststoryHb[BattleEnemyDropManager.quest_info.m_end_story_id];
				if (story == null){
					FadeInComplete2();
					return;
				}
				LoadScenarioForScene (story.file_name);
			}

		}

		public void Close()
		{
			MyDebug.Log("scenario close");
			if(isInScenario)
			{
				// Example: a tutorial player ending Tutorial_3 gets BGM_MYPAGE, and so does a
				// non-tutorial player in log mode or one leaving an end story whose id is above 0;
				// every other case replays bgmName.
				if (TutorialController.getInstance().isTutorialPlayer() && GetInstance().loadingSceneName == "Tutorial_3")
				{
						CriAtomSourceCreator sourceCreator = new CriAtomSourceCreator();
						sourceCreator.CreateBGM("BGM_MYPAGE");	
				}
				else
				{
					if (!TutorialController.getInstance().isTutorialPlayer() && (QuestTopScript.logModeOn || (!forStart && BattleEnemyDropManager.quest_info != null && BattleEnemyDropManager.quest_info.m_end_story_id > 0)))
					{
						CriAtomSourceCreator sourceCreator = new CriAtomSourceCreator();
						sourceCreator.CreateBGM("BGM_MYPAGE");	
					}
					else
					{
						CriAtomSourceCreator sourceCreator = new CriAtomSourceCreator();
						sourceCreator.CreateBGM(bgmName);	
					}
				}
				isInScenario = false;
				BeginFadeIn();
			}

		}

		public void LoadAssetFileError(string errorMsg)
		{
			Close();

		}

		private void ErrorPopupCallback(PopupButtonType buttonType)
		{
			SceneController.GetInstance().ClosePopup(false);
			Close();
		}
	}	
}
