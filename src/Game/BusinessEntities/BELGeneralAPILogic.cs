/*
 * Base component for one server call: a subclass builds and posts its request, and this class
 * drives the send and sorts the reply. Setting launch makes the next Update show the loading
 * animation when needLoadingView is set and call SendAPIRequest, whose coroutine hands the reply
 * to HttpResponse. A reply with OK status and no code goes to the subclass's
 * UpdateLocalDataAndCallDelegateFunction; a reply with a code goes to UnityApiError and a
 * transport failure to UnityHttpError, each of which picks a popup or recovery step. Several
 * recoveries resend by setting launch again, so one component can post the same request more than
 * once.
 */
using UnityEngine;
using Game.Api;
using Game.Api.Model;
using Game.Scene;
using Game.Scene.Common;
using Game.GlobalData;
using System;
using Holoville.HOTween;
using Game.Language;
using LitJson;
using Game.BusinessEntities;

namespace Game.BusinessEntities
{
	public abstract class BELGeneralAPILogic : MonoBehaviour
	{
        /// <summary>
        /// Receives the outcome: succeed is true with the subclass's result, or false with an error
        /// string, a Response or null, depending on the path that failed.
        /// </summary>
        public delegate void FunctionDel(bool succeed, object obj);
		
		/// <summary>
		/// One-shot trigger polled by Update. It is cleared before the request is sent, so one set
		/// sends one request; retries after reauthentication, maintenance or a resend error set it
		/// again.
		/// </summary>
		public bool launch;
        /// <summary>
        /// Set by the MNT999 path and read by ErrorPopupCallback: when true, dismissing the popup
        /// clears it and relaunches the request.
        /// </summary>
        public bool needResent;

		public FunctionDel functionDel;

		public delegate void ErrorPopupCallBackFunc();

		/// <summary>
		/// Called after an error popup is dismissed through ErrorPopupCallback, and after the
		/// maintenance view closes once the tutorial quest is cleared.
		/// </summary>
		public ErrorPopupCallBackFunc errorCallBack;
        public bool showPopupAtLayer = true;
        public bool needLoadingView = true;
        public bool usesGenericErrorPopup = true;
		
		public abstract void SendAPIRequest();
		public abstract void UpdateLocalDataAndCallDelegateFunction(object obj);

		void Start(){
		}
		
		void Update()
		{
			if (launch){
				// Cleared before SendAPIRequest, so a request that sets launch again while sending
				// is picked up on a later frame.
				launch = false;
				if (needLoadingView) {
					SceneController.GetInstance().ShowCommunicationAnimation(true);
				}
				SendAPIRequest();
			}
		}

		
		#region HTTP response method

		/// <summary>
		/// Hides the loading animation first on every path. A reply counts as success only when
		/// status equals APIs.OK and the decoded Response has a null code; any code, even with OK
		/// status, is handled as an API error.
		/// </summary>
		public virtual void HttpResponse(object obj, string status)
		{
            SceneController.GetInstance().ShowCommunicationAnimation(false);
			if(status.Equals(APIs.OK)){
                
                Response response = obj as Response;
				if(response.code == null){
                    UpdateLocalDataAndCallDelegateFunction(obj);
				}
				else{
					UnityApiError(response);
				}
				
			}
			else{
				UnityHttpError(obj);
			}
		}

		/// <summary>
		/// Reads the status code from the error text: it splits on spaces and colons, dropping
		/// empty pieces, and replaces a leading protocol token with the piece after it. For
		/// "HTTP/1.1 404 Not Found" the pieces are HTTP/1.1, 404, Not and Found; the first becomes
		/// 404, so Error404 runs. The text must hold at least one character that is not a space or
		/// colon, since the first piece is always indexed.
		/// </summary>
		private void UnityHttpError(object obj)
		{
			String[] erroCode = obj.ToString().Split(new char[] { ' ',':' }, StringSplitOptions.RemoveEmptyEntries);
			
            MyDebug.LogError("error is:" + obj);
            if (erroCode[0].StartsWith("HTTP/"))
            {
                erroCode[0] = erroCode[1];
            }

            switch (erroCode[0])
            {

                case "205":
                    Error205();
                    break;
                case "401":
                    Error401();
                    break;

                case "404":
                    Error404();
                    break;
                case "406":
                    Error406();
                    break;
                case "408":
                    Error408();
                    break;
                case "504":
                    Error504();
                    break;
                case "511":
                    Error511();
                    break;
                // Unlisted codes pass the second piece when there is one: "HTTP/1.1 500 Internal
                // Server Error" has 500 in both of the first two pieces after the swap, so 500 is
                // passed, while a one-piece text passes that piece.
                default:
                    OtherError(erroCode.Length > 1 ? erroCode[1] : erroCode[0]);
                    break;
            }
		}

        /// <summary>
        /// Button handler for the 406 popup. It clears the temporary quest location, battle and
        /// crusade flags, stops all tweens and resets the scene controller, then registers
        /// RestartLoadingCallBack as onDimDownFinished before DimDownTheScene is called.
        /// </summary>
        public void OnBtn406OKClicked(PopupButtonType buttonType)
        {
			PlayerSceneData.GetInstance().tempCharpterId=0;
			PlayerSceneData.GetInstance().tempQuestGroupId=0;
			PlayerSceneData.GetInstance().tempWorldId=0;
			PlayerSceneData.GetInstance().isBattleFinishing = false;
			PlayerSceneData.GetInstance().questIsCrusade=false;
			HOTween.Kill();
            SceneController.Reset();
            SceneController.GetInstance().onDimDownFinished = RestartLoadingCallBack;
            SceneController.GetInstance().DimDownTheScene();
        }

        /// <summary>
        /// Unlike the 406 path, this shows no popup and does no dim: it clears state, destroys the
        /// SDKTool instance and loads the splash scene directly. questIsCrusade is not cleared
        /// here.
        /// </summary>
        protected virtual void Error205()
        {
            PlayerSceneData.GetInstance().tempCharpterId = 0;
            PlayerSceneData.GetInstance().tempQuestGroupId = 0;
            PlayerSceneData.GetInstance().tempWorldId = 0;
            PlayerSceneData.GetInstance().isBattleFinishing = false;
            HOTween.Kill();
            SceneController.Reset();
            SDKTool.Instance().DestroySelf();
            SceneManager.GetInstance().LoadSplash();
        }

        /// <summary>
        /// Reauthenticates before retrying: it adds a BELAuthLogic to the same GameObject, gives it
        /// the player's uuid and ReGetTokenAuthCallBack as functionDel, and sets its launch flag.
        /// </summary>
        protected virtual void Error401()
        {
            SceneController.GetInstance().ClosePopup(false);
            BELAuthLogic ret = gameObject.AddComponent<BELAuthLogic>();
            ret.playerUuid = GlobalData.PlayerData.playerUuid;
            ret.functionDel = ReGetTokenAuthCallBack;
            ret.launch = true;
        }
        /// <summary>
        /// Removes the temporary auth component and, on success, sets launch so Update resends the
        /// original request; on failure nothing is resent and this component's own functionDel is
        /// not called.
        /// </summary>
        protected void ReGetTokenAuthCallBack(bool succeed, object obj)
        {
            BELAuthLogic ret = gameObject.GetComponent<BELAuthLogic>();
            if (ret != null)
            {
                DestroyObject(ret);
            }
            MyDebug.Log("retry api");
            if (succeed)
            {
                launch = true;
            }
        }

        /// <summary>
        /// Debug players see the status code inside the failure text, while others get the same
        /// text formatted with an empty string. Dismissing leads to ErrorPopupCallback, which
        /// resends only when needResent is set.
        /// </summary>
        protected virtual void Error404()
        {
            SceneController.GetInstance().ClosePopup(false);
            string errorMsg;
            if (GlobalData.PlayerData.is_debug_player == true)
            {
                errorMsg = string.Format(LanguageJP.PopupTitle_CommuFailedText, "404");
            }
            else
            {
                errorMsg = string.Format(LanguageJP.PopupTitle_CommuFailedText, String.Empty);
            }
            SceneController.GetInstance().ShowMessagePopup(1, LanguageJP.PopupTitle_CommuFailedTitle, errorMsg, Error404PopupCallback, null, showPopupAtLayer);
        }
        protected virtual void Error404PopupCallback(PopupButtonType buttonType)
        {
            ErrorPopupCallback(buttonType);
        }

        protected virtual void Error406()
        {
            SceneController.GetInstance().ShowMessagePopup(LanguageJP.PopupMessage_406_Title, LanguageJP.PopupMessage_406_Msg, LanguageJP.MyPage_Gift_Detail_OK, OnBtn406OKClicked, showPopupAtLayer);
        }
        /// <summary>
        /// Same popup as Error404, with 408 in the debug text.
        /// </summary>
        protected virtual void Error408()
        {
            SceneController.GetInstance().ClosePopup(false);
            string errorMsg;
            if (GlobalData.PlayerData.is_debug_player == true)
            {
                errorMsg = string.Format(LanguageJP.PopupTitle_CommuFailedText, "408");
            }
            else
            {
                errorMsg = string.Format(LanguageJP.PopupTitle_CommuFailedText, String.Empty);
            }
            SceneController.GetInstance().ShowMessagePopup(1, LanguageJP.PopupTitle_CommuFailedTitle, errorMsg, Error408PopupCallback, null, showPopupAtLayer);
        }
        protected virtual void Error408PopupCallback(PopupButtonType buttonType)
        {
            ErrorPopupCallback(buttonType);
        }

        /// <summary>
        /// Same failure text as for 404 and 408, but dismissal goes through
        /// ResourceVersionChangePopupCallBack, which restarts the app instead of offering a resend.
        /// </summary>
        protected virtual void Error504()
        {
            SceneController.GetInstance().ClosePopup(false);
            string errorMsg;
            if (GlobalData.PlayerData.is_debug_player == true)
            {
                errorMsg = string.Format(LanguageJP.PopupTitle_CommuFailedText, "504");
            }
            else
            {
                errorMsg = string.Format(LanguageJP.PopupTitle_CommuFailedText, String.Empty);
            }
            SceneController.GetInstance().ShowMessagePopup(1, LanguageJP.PopupTitle_CommuFailedTitle, errorMsg, Error504PopupCallback, null, showPopupAtLayer);
        }
        protected virtual void Error504PopupCallback(PopupButtonType buttonType)
        {
            ResourceVersionChangePopupCallBack(buttonType);
        }

        /// <summary>
        /// Opens the maintenance web view; closing it runs CloseMaintenance, which resends the
        /// request.
        /// </summary>
        protected virtual void Error511()
        {
            Maintenance(Error511PopupCallback);

        }
        protected virtual void Error511PopupCallback()
        {
            CloseMaintenance();
        }

        /// <summary>
        /// Closes open popups, then builds the maintenance page URL from the web view base, the
        /// maintenance path and an access token, and wires closeCallBack so closing the view
        /// reaches the caller's handler.
        /// </summary>
        private void Maintenance(WebViewPresenterScript.CloseCallBack closeCallBack)
        {
            SceneController.GetInstance().ClosePopup(false);
            GameObject MaintenancePopup = (GameObject)Instantiate(Resources.Load("prefab/WebViewPresenter"));
            MaintenancePopup.GetComponent<WebViewPresenterScript>().requestUrl = WebViewLinks.getWebViewBaseUrl() + WebViewLinks.WEB_MAINTENANCE_INFO_URL + WebViewLinks.getAccessToken(false);
            MaintenancePopup.GetComponent<WebViewPresenterScript>().setTitleActive(LanguageJP.WEB_MAINTENANCE_INFO_TITLE, LanguageJP.WEB_MAINTENANCE_INFO_MAINTEN_BUTTON_TITLE);
            MaintenancePopup.GetComponent<WebViewPresenterScript>().onCloseCallBack = closeCallBack;
            SceneController.GetInstance().PushInWindowPopupAtLayer(MaintenancePopup, Vector3.zero, Vector3.one, null, true);

        }

        /// <summary>
        /// launch is set before errorCallBack runs, and errorCallBack runs only once the tutorial's
        /// quest_clear flag is set.
        /// </summary>
        private void CloseMaintenance()
        {
            SceneController.GetInstance().ClosePopup(false);
            launch = true;
            if (errorCallBack != null && GlobalData.PlayerData.playerSignInResponseData.play_tutorials.quest_clear)
            {
                errorCallBack();
            }
        }

		/// <summary>
		/// The detail errorMsg appears in the popup only for debug players, but it is always passed
		/// to functionDel with succeed false. functionDel is called right after the popup is shown,
		/// not from its button handler.
		/// </summary>
		private void HttpGeneralError(string errorMsg, MessagePopup.ButtonClickedCallback clickedEvent)
		{
            SceneController.GetInstance().ClosePopup(false);
            string message;
            if (GlobalData.PlayerData.is_debug_player == true)
            {
                message = string.Format(LanguageJP.PopupTitle_CommuFailedText, errorMsg);
            }
            else
            {
                message = string.Format(LanguageJP.PopupTitle_CommuFailedText, String.Empty);
            }
            SceneController.GetInstance().ShowMessagePopup(1, LanguageJP.PopupTitle_CommuFailedTitle, message, clickedEvent, null, showPopupAtLayer);
			if(functionDel != null){
				functionDel(false, errorMsg);
			}
		}

        protected virtual void OtherError(object errorMsg)
        {
            HttpGeneralError(errorMsg.ToString(),ErrorPopupCallback);
        }
		
		/// <summary>
		/// Maps the server's error code to a handler. Codes not listed fall to
		/// UsesGenericErrorPopup, which shows the server's reason and clears needResent.
		/// </summary>
		private void UnityApiError(Response response)
		{
            switch (response.code)
            {
                case "VER001":
                    ErrorCodeAppVersionChange(response);
                    break;
                case "VLD001":
                case "VLD002":
                case "QUE003":
                case "QUE016":
                case "VER003":
                    VersionCheckPopup(response);
                    break;
                case "PLY001":
                    FriendSearchApiErrorCode001(response);
                    break;
                case "MNT999":
                    UsesResentErrorPopup(response);
                    break;
                // This case matches a literal Japanese code string and shows nothing:
                // FriendSearchApiErrorCode only clears needResent and passes the Response to
                // functionDel.
                case "フレンド申請":
                    FriendSearchApiErrorCode(response);
                    break;
                case "GHA005":
                    GachaResultApiErrorCode005(response);
                    break;
                case "QUE020":
                    QuestSpecialCondition(response, ErrorPopupCallback);
                    break;
                case "QUE021":
                    ShowBossBattle();
                    break;

                default:
                    UsesGenericErrorPopup(response);
                    break;
            }
		}
        /// <summary>
        /// Requires a scene object named footer that carries a Footer component; it triggers that
        /// footer's HunterQuestClick.
        /// </summary>
        public void ShowBossBattle()
        {
            GameObject.Find("footer").GetComponent<Footer>().HunterQuestClick();
        }

        /// <summary>
        /// Empty hook: in the base class GHA005 shows no popup and does not call functionDel.
        /// BELGachaRequestLogic overrides it.
        /// </summary>
        protected virtual void GachaResultApiErrorCode005(Response response)
        {
        }

        /// <summary>
        /// Clears needResent so that dismissing a later popup does not resend this request.
        /// </summary>
        protected virtual void FriendSearchApiErrorCode(Response response)
        {
             needResent = false;
            if (functionDel != null)
            {

                functionDel(false, response);
            }

        }
         /// <summary>
         /// Uses the quest special condition popup when isQuestSpecial is set, and the ordinary API
         /// error popup otherwise; both show the server's reason.
         /// </summary>
         private void QuestSpecialCondition(Response response, MessagePopup.ButtonClickedCallback clickedEvent)
        {
            if (PlayerSceneData.GetInstance().isQuestSpecial == true)
            {

                SceneController.GetInstance().ShowQuestSpecialConditionPopup(1, LanguageJP.QuestSpecialConditionTitle, response.reason, clickedEvent, response.code, showPopupAtLayer);
            }
            else
            {
                SceneController.GetInstance().ShowMessagePopup(1, LanguageJP.UnitApiErrorTitle, response.reason, clickedEvent, response.code, showPopupAtLayer);
            }
        }

		private void UnityApiGenericError(Response response, MessagePopup.ButtonClickedCallback clickedEvent)
		{
			SceneController.GetInstance().ShowMessagePopup(1,LanguageJP.UnitApiErrorTitle, response.reason, clickedEvent,response.code, showPopupAtLayer);
		}
		
        #region parepare API error callback action
        /// <summary>
        /// Builds the version popup itself rather than through ShowMessagePopup and names it
        /// VersionCheckPopup, the name AppVersionChangePopupCallBack later looks up to hide it.
        /// </summary>
        protected virtual void ErrorCodeAppVersionChange(Response response)
        {
            GameObject VersionCheckPopup = (GameObject)Instantiate(Resources.Load("prefab/VersionCheckPopup"));
            VersionCheckPopup.name = "VersionCheckPopup";
            VersionCheckPopup.transform.localPosition = new Vector3(0, 0, 0);
            VersionCheckPopup.transform.localScale = new Vector3(1, 1, 1);
            MessagePopup popup = VersionCheckPopup.GetComponent<MessagePopup>();
            popup.popupClickedEvent = AppVersionChangePopupCallBack;
            popup.popupMessage.text = response.reason;
            popup.isChangeOkBtn = false;
            SceneController.GetInstance().PushInWindowPopup(VersionCheckPopup, new Vector3(0, 0, 0), new Vector3(1, 1, 1));

        }

        /// <summary>
        /// The only path in this class that sets needResent, so dismissing this popup resends the
        /// request.
        /// </summary>
        protected virtual void UsesResentErrorPopup(Response response)
        {
            needResent = true;
            UnityApiGenericError(response, ErrorPopupCallback);
        }

        protected virtual void UsesGenericErrorPopup(Response response)
        {
            needResent = false;
            UnityApiGenericError(response, ErrorPopupCallback);
        }

        /// <summary>
        /// Dismissing the popup for any of these codes leads to an app restart.
        /// </summary>
        protected virtual void VersionCheckPopup(Response response)
        {
            SceneController.GetInstance().ShowMessagePopup(1, LanguageJP.UnitApiErrorTitle, response.reason, ResourceVersionChangePopupCallBack, response.code, showPopupAtLayer);
        }

        protected virtual void FriendSearchApiErrorCode001(Response response)
        {
            SceneController.GetInstance().ShowMessagePopup(1, LanguageJP.UnitApiErrorTitle, LanguageJP.FriendSearchApiErrorMessage_001, ErrorPopupCallback, response.code, showPopupAtLayer);
        }
        /// <summary>
        /// Shared dismiss handler. It closes popups, resends when needResent is set, clearing the
        /// flag first so a later dismissal does not resend again, and then runs errorCallBack.
        /// </summary>
        private void ErrorPopupCallback(PopupButtonType buttonType)
		{
            SceneController.GetInstance().ClosePopup(false);
            if (needResent == true)
            {
                needResent = false;
                launch = true;
            }
            if (errorCallBack != null) {
                errorCallBack();
            }
		}

        private void ApiMaintainPopupCallBack(PopupButtonType buttonTyp)
        {
            Application.Quit();
            SceneController.GetInstance().ClosePopup(false);
        }

        /// <summary>
        /// Hides the popup created by ErrorCodeAppVersionChange, opens the app update URL and quits
        /// the application.
        /// </summary>
        private void AppVersionChangePopupCallBack(PopupButtonType buttonTyp)
        {
            GameObject VersionCheckPopup = GameObject.Find("VersionCheckPopup");
            if (VersionCheckPopup != null)
            {
                VersionCheckPopup.SetActive(false);
            }
            SDKTool.OpenURL(Constants.AppUpdateURL);
            Application.Quit();
        }

        /// <summary>
        /// Restart sequence shared by the 504 and version check paths: hide the object named popup,
        /// clear the battle flag, stop tweens, dispose the scene controller, unload unused assets,
        /// collect garbage and restart.
        /// </summary>
        private void ResourceVersionChangePopupCallBack(PopupButtonType buttonTyp)
        {
            GameObject popup = GameObject.Find("popup");
            if (popup != null)
            {
                popup.SetActive(false);
            }
            PlayerSceneData.GetInstance().isBattleFinishing = false;           
			HOTween.Kill();
			SceneController.GetInstance().Dispose();
			Resources.UnloadUnusedAssets();
			GC.Collect();
			SceneController.GetInstance().RestartApp();
        }
        /// <summary>
        /// The same teardown and restart, without hiding a popup or clearing the battle flag; it is
        /// registered as the 406 path's dim callback.
        /// </summary>
        private void RestartLoadingCallBack()
        {
            SceneController.GetInstance().Dispose();
			Resources.UnloadUnusedAssets();
			GC.Collect();
			SceneController.GetInstance().RestartApp();
        
		}
		#endregion
		
		#endregion
	}
}
