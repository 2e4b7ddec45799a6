/*
 * Gets an API access token for the player in one or two steps. If no device id is stored yet, it
 * first registers with the player uuid and the Unity device identifier, writes the returned device
 * id to a file and then asks for the token; otherwise it asks for the token at once. The
 * isGetAccessToken flag tells UpdateLocalDataAndCallDelegateFunction which of the two replies it
 * has received, so each request sets the flag before it posts. The token and its lifetime go into
 * PlayerData, and functionDel is called only after the token step. On a 401 error a popup offers
 * OK, which restarts the flow through a BELAuthLogic component on the same game object and removes
 * that component once it reports back.
 */
using UnityEngine;
using Game.Api.Model;
using LitJson;
using Game.Util;
using Game.Api;
using Game.Language;
using Game.GlobalData;
using Game.Scene;
using Game.Scene.Common;
namespace Game.BusinessEntities
{
    public class BELAuthLogic : BELGeneralAPILogic
    {
        /// <summary>
        /// File name, passed through FileManage.PathFormat, under which the device id from the
        /// register reply is written.
        /// </summary>
        public const string Galdetra_Player_DEVICE_ID_File_Name = "Galdetra_Player_Device_Id.txt";
        public string playerUuid;

        /// <summary>
        /// False while a register reply is awaited and true once a token request is posted; the
        /// reply handler casts obj according to this flag.
        /// </summary>
        bool isGetAccessToken;

        public override void SendAPIRequest()
        {
            string device_id = AppSystemInfo.GetPlayerDeviceId();
            if (string.IsNullOrEmpty(device_id))
            {
                isGetAccessToken = false;

                JsonData jsonData = new JsonData();
                // The caller must set playerUuid before sending, because both the register and
                // token requests send it as secret_key.
                jsonData["secret_key"] = playerUuid;
                jsonData["udid"] = SystemInfo.deviceUniqueIdentifier;
                string postJsonStr = jsonData.ToJson();
                StartCoroutine(APIs.Post<AuthRegisterResponse>(APIs.SERVER_HOST + APIs.AUTH_REGISTER, postJsonStr, HttpResponse));
            }
            else
            {
                // 如果获取的字符串值为有效，则转去获取Token
                getAccessToken(device_id);
            }
        }
        public override void UpdateLocalDataAndCallDelegateFunction(object obj)
        {
            if (!isGetAccessToken)
            {
                // 从接口获取的player_device_id不为空，缓存
                AuthRegisterResponse registerResponse = obj as AuthRegisterResponse;
                MyDebug.Log("registerResponse.device_id: " + registerResponse.device_id);
                // The id is written to the file before the token request, and that request sends
                // the same id.
                FileManage.WriteString(FileManage.PathFormat(Galdetra_Player_DEVICE_ID_File_Name), registerResponse.device_id);
                // 去获取Token
                getAccessToken(registerResponse.device_id);
            }
            else
            {
                Response response = obj as Response;
                // Both casts are of the same reply object: the Response view is what functionDel
                // receives, and the typed view supplies the token fields.
                AuthAccesstokenResponse accesstokenResponse = obj as AuthAccesstokenResponse;
                MyDebug.Log("accesstokenResponse.expires_in: " + accesstokenResponse.expires_in);
                // A new PlayerAccessToken replaces any earlier one, so no field from a previous
                // token survives.
                PlayerData.playerAccessToken = new PlayerAccessToken();
                PlayerData.playerAccessToken.access_token = accesstokenResponse.access_token;
                PlayerData.playerAccessToken.expires_in = accesstokenResponse.expires_in;

                functionDel(true, response);
            }
        }
        void getAccessToken(string playerDeviceId)
        {
            isGetAccessToken = true;
            JsonData jsonData = new JsonData();
            jsonData["secret_key"] = playerUuid;
            jsonData["device_id"] = playerDeviceId;
            string postJsonStr = jsonData.ToJson();
            StartCoroutine(APIs.Post<AuthAccesstokenResponse>(APIs.SERVER_HOST + APIs.AUTH_ACCESSTOKEN, postJsonStr, HttpResponse));
        }

        void RetryToken(PopupButtonType buttonType)
        {
            isGetAccessToken = true;
            JsonData jsonData = new JsonData();
            jsonData["secret_key"] = playerUuid;
            jsonData["device_id"] = AppSystemInfo.GetPlayerDeviceId();
            string postJsonStr = jsonData.ToJson();
            StartCoroutine(APIs.Post<AuthAccesstokenResponse>(APIs.SERVER_HOST + APIs.AUTH_ACCESSTOKEN, postJsonStr, HttpResponse));
        }
        protected override void Error401()
        {
            SceneController.GetInstance().ShowMessagePopup(LanguageJP.AccessToken_401error_Title, LanguageJP.AccessToken_401error_Message, LanguageJP.MyPage_Gift_Detail_OK, OnBtnOkClicked);

        }
        void OnBtnOkClicked(PopupButtonType buttonType)
        {
            SceneController.GetInstance().ClosePopup(false);
            // GetComponent returns the first BELAuthLogic on this game object, which can be this
            // very instance; a new component is added only when none is found.
            BELAuthLogic AuthLogic = this.gameObject.GetComponent<BELAuthLogic>();
            if (AuthLogic == null)
            {
                AuthLogic = this.gameObject.AddComponent<BELAuthLogic>();
            }
            AuthLogic.playerUuid = PlayerData.playerUuid;
            // Binding the callback to this instance means the reply comes back here, where the
            // component is removed.
            AuthLogic.functionDel = new BELGeneralAPILogic.FunctionDel(ReGetTokenAuthCallBack);
            AuthLogic.launch = true;
        }
        void ReGetTokenAuthCallBack(bool succeed, object obj)
        {
            // 结束认证
            BELAuthLogic AuthLogic = this.gameObject.GetComponent<BELAuthLogic>();
            if (AuthLogic != null)
            {
                // Removes whichever BELAuthLogic GetComponent found, which can be this same
                // component.
                DestroyObject(AuthLogic);
            }

        }

    }
}
