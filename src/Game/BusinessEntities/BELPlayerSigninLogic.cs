/*
 * Signs the player in by posting the device's unique identifier. Instead of updating data
 * directly, it broadcasts the raw reply and its status string as a "player signin" engine event.
 * RequestDataCallback stores the status in m_status before handing off to HttpResponse, and
 * UpdateLocalDataAndCallDelegateFunction reads that field when it builds the event. The
 * constructor sets launch and installs SignFunctionDel as functionDel, so a PLY001 failure
 * reported through it opens the name-failure dialog.
 */
using Game.Api;
using Game.Api.Model;
using Game.Api.Model.PlayerSignIn;
using Game.GlobalData;
using Game.Scene.Common;
using LitJson;
using UnityEngine;

namespace Game.BusinessEntities
{
	/// <summary>
	/// プレイヤーが認証する
	/// </summary>
	/// <remarks>プレイヤーがサーバーサイドで認証する。</remarks>
	public class BELPlayerSigninLogic : BELGeneralAPILogic
	{
		/// <summary>
		/// Holds the status of the latest reply and stays empty until RequestDataCallback first
		/// runs.
		/// </summary>
		string m_status = string.Empty;
		public BELPlayerSigninLogic()
		{
			launch = true;
			functionDel = SignFunctionDel;
		}

		/// <summary>
		/// APIリクエストを送信します
		/// </summary>
		/// <remarks>ログインAPIにrequest文字列を送信する.</remarks>
		public override void SendAPIRequest()
		{
            JsonData json = new JsonData();
            json["udid"] = SystemInfo.deviceUniqueIdentifier;
            string param = json.ToJson();
            StartCoroutine(APIs.Post<PlayerSignInResponse>(APIs.SERVER_HOST + APIs.PLAYER_SIGNIN, param, RequestDataCallback));
		}

		/// <summary>
		/// 取得したデータをローカルデータを更新して、イベントをディスパッチする。
		/// </summary>
		/// <param name="obj">ローカルにマスターデータを更新することができる。</param>
		public override void UpdateLocalDataAndCallDelegateFunction(object obj)
		{
            object[] response = new object[] { obj, m_status };
            Game.Events.EngineEventManager.GetInstance().DispatchEvent(new Game.Events.EngineEvent("player signin", response));
		}

		/// <summary>
		/// PLY001 on sign-in is a name failure, handled by SignFunctionDel.
		/// </summary>
		protected override void FriendSearchApiErrorCode001(Response response)
		{
			functionDel(false, response);
		}

		void SignFunctionDel(bool isSuccess , object obj){
			if (!isSuccess) {
				var error = obj as Response;
				// Only a Response with code PLY001 opens the dialog; other failures, and payloads
				// that are not a Response, are ignored here. The current popup is closed before
				// the dialog is pushed.
				if (error != null && error.code.Equals("PLY001")) {
					var dialogName = (GameObject)GameObject.Instantiate (Resources.Load ("prefab/StartupNameFailedDlg"));
					SceneController.GetInstance().ClosePopup(false);
					SceneController.GetInstance().PushInWindowPopup(dialogName, Vector3.zero, Vector3.one, null, false);
				}

			}
		}

        public void RequestDataCallback(object obj, string status)
        {
            m_status = status;
            HttpResponse(obj, status);
        }
	}
}
