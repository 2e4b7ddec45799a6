/*
 * Shows a friend's info after a quest and lets the player send a friend request or close the
 * screen. Start subscribes to the scene controller's move-in event, which OnDestroy removes again,
 * and routes the Android back button to the cancel path. Closing happens either directly or after
 * the request-result popup. It hides the top presented UI and loads the quest scenario, and that
 * scenario's completion handler pops one prefab and deselects the footer tabs.
 */
using System;
using UnityEngine;
using Game.MasterEntities;
using Game.BusinessEntities;
using Game.Api;
using Game.Api.Model;
using Game.Scenario;
using Game.Scene;
using Game.Scene.Quest;
using Game.GlobalData;
using Game.Scene.Common;
using Game.Language;

namespace Game.Scene.QuestResult
{
	public class QuestResultFriend : MonoBehaviour {
		public GameObject friendInfoPanel;
		private BEFriendInfo friendInfo;

        // Use this for initialization
        void Start () {
			SceneController.GetInstance().onMoveInStart += new SceneController.OnMoveInStart(ViewMoveInStart);

			if(SceneController.GetInstance().popupBg != null){
				SceneController.GetInstance().popupBg.GetComponent<UISprite>().alpha = 0;
			}

			NGUITools.AddMissingComponent<AndroidPopupBackCheck>(gameObject).EventTriggerDleCallback = OnClickedCancelButton;
		}

		/**
		 * 友人情報を設定する
		 */
		public void SetFriendInfo( BEFriendInfo info )
		{
			friendInfo = info;
			friendInfoPanel.GetComponent<QuestGuestSelectItem>().SetFriendInfo( friendInfo );
			friendInfoPanel.GetComponent<QuestGuestSelectItem>().allowFaceClicked = false; 
		}

		/**
		 * キャンセルボタンを選択
		 */
		public void OnClickedCancelButton()
		{
			if( SceneController.GetInstance().presentingUIStack != null && SceneController.GetInstance().presentingUIStack.Count > 0 )
			{
				GameObject currentPresentingPrefab = SceneController.GetInstance().presentingUIStack[SceneController.GetInstance().presentingUIStack.Count - 1];
				currentPresentingPrefab.gameObject.SetActive(false);	
			}
			
			// When the map strategy flag is set, it is cleared and an effect is shown on layer 12
			// first. Only a tap on the click-close area then destroys the effect and loads the
			// scenario; without the flag, the scenario loads at once.
			if(PlayerSceneData.GetInstance().isMapStrategy)
			{
				PlayerSceneData.GetInstance().isMapStrategy = false;
				EffectManager.Instance.InstantiateEffect("efyui_3023", new Vector3(0, 36, 0)
				                                         , Vector3.one, GameObject.Find("coreContainer").transform, (obj) => {
					Utils.SetGameObjLayer(obj.transform, 12);
					GameObject clickArea = Utils.CreateGameObjectClickClose(
						() => {
							GameObject.Destroy(obj);
							ScenarioController.GetInstance().delegateFunction = this.ScenarioCompleteHandler;
							ScenarioController.GetInstance().LoadScenarioForQuest(false);
						});
				});
			}else{
				ScenarioController.GetInstance().delegateFunction = this.ScenarioCompleteHandler;
				ScenarioController.GetInstance().LoadScenarioForQuest(false);
			}
		}

		private void ScenarioCompleteHandler(string str)
		{
            BattleEnemyDropManager.isInQuestResult = false;
			SceneController.GetInstance().removeFromUIListAtLast();
			SceneController.GetInstance().PopPrefab(1);
			SceneController.GetInstance().DeselectAllFooterTab();
			if(SceneController.GetInstance().popupBg != null){
				SceneController.GetInstance().popupBg.GetComponent<UISprite>().alpha = 0;
			}
		}

		/**
		 * フレンドリクエストを送る
		 */
		public void OnClickedRequestButton()
		{
			// The logic component is reused if this object already has one, so repeated taps add
			// no further components. The result comes back through FriendRequestCallback.
			Constants.isFriendSearchOrQuestFriendSearch = true;
			BELFriendRequestLogic logic = base.gameObject.GetComponent<BELFriendRequestLogic>();
			if (logic == null)
			{
				logic = base.gameObject.AddComponent<BELFriendRequestLogic>();
			}
			logic.functionDel = FriendRequestCallback;
			logic.targetPlayerId = friendInfo.id;
			//Loadingを出す
            logic.needLoadingView = true;
			logic.launch = true;
		}

		public void ViewMoveInStart(GameObject go)
		{
			// The move-in event fires for other views too, so only this object's own move-in sets
			// the background and hides the header and footer.
			if( go != gameObject ){
				return;
			}
			SceneController.GetInstance().SetMainBackgroundImageType(MainBackGroundImageType.CommonBgWithShadow, false, 0);
			SceneController.GetInstance().HideHeaderAndFooter(true);
		}

		/**
		 * 完了コールバック を返す
		 */
		public void FriendRequestCallback( bool succeed, object obj )
		{
			//quest friend search panel close
			GameObject go = SceneController.GetInstance().GetPresentingPrefabWithReverseIndex(1);
			// The view one below the top is hidden only when it is named friendPopup.
			if(go.name.Equals("friendPopup")){
				go.gameObject.SetActive(false);
			}
			if( succeed )
			{//友人申請送信完了
				SceneController.GetInstance().ShowMessagePopup( PopupType.ONE_BUTTON_OPERATION, LanguageJP.FriendTopMenu_Request ,
					LanguageJP.PopupMessage_FriendRequestSuccess , closePanel , null, false );
			}
			else
			{//友人申請送信失敗
				// A failure shows the response code and reason only when obj is a Response.
				// Otherwise no popup appears, and closePanel never runs.
				Response response = obj as Response;
				if( response != null )
				{
					SceneController.GetInstance().ShowMessagePopup( PopupType.ONE_BUTTON_OPERATION, response.code ,
					                                               response.reason, closePanel , null ,false );
				}
			}
		}

		void OnDestroy()
		{
			// Returns early when the scene controller is already gone, so teardown does not touch
			// it.
			if(SceneController.sharedInstance == null)
			{
				return;
			}
			BossBattlePage bossBattle = GameObject.FindObjectOfType(typeof(BossBattlePage)) as BossBattlePage;
			// The header and footer come back only when no BossBattlePage exists, and the footer
			// is hidden again when a HunterTopPastPanel is present.
			if(bossBattle == null)
            {
				SceneController.GetInstance().HideHeaderAndFooter(false);
			}
            // ハンタートップから来た場合
            HunterTopPastPanel hunterPanel = GameObject.FindObjectOfType(typeof(HunterTopPastPanel)) as HunterTopPastPanel;
            if (hunterPanel != null)
            {
                SceneController.GetInstance().HideFooter(true);
            }

			SceneController.GetInstance().onMoveInStart -= ViewMoveInStart;
		}
		/// <summary>
		/// Handles the popup button for either result: it resets the search flag set by
		/// OnClickedRequestButton, then closes through the cancel path.
		/// </summary>
		private void closePanel( PopupButtonType buttonType ){
			Constants.isFriendSearchOrQuestFriendSearch = false;
			OnClickedCancelButton();
		}
	}
}
