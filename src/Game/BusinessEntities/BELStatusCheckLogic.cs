/*
 * Posts an empty status check, parsed into the base Response type, and on success passes that
 * response to the callback if one is set. It overrides the 404 popup callback so that, once the
 * quest tutorial is cleared, closing the popup switches to the Mypage footer page.
 */
using Game.Api;
using Game.Scene.Common;
using Game.Scene;
using Game.Api.Model;
using Game.Api.Model.PlayerSignIn;
using Game.Util;

namespace Game.BusinessEntities
{
    public class BELStatusCheckLogic : BELGeneralAPILogic
    {
        public override void SendAPIRequest()
        {
            string jsonString = "{}";
            // Sets needResent, as the version check does.
            needResent = true;
            base.StartCoroutine(APIs.Post<Api.Model.Response>(
                APIs.SERVER_HOST + APIs.Common_Status_Check,
                jsonString,
                new APIs.HttpResponseHandler(this.HttpResponse)));
        }
        public override void UpdateLocalDataAndCallDelegateFunction(object obj)
        {
            // OK
            Response response = obj as Response;
            if (functionDel != null)
            {
                functionDel(true, response);
            }
        }
        protected override void Error404PopupCallback(PopupButtonType buttonType)
        {
            MyDebug.Log("Error404PopupCallback");
            // Before the quest tutorial is cleared nothing happens, whichever button was pressed.
            if (GlobalData.PlayerData.playerSignInResponseData.play_tutorials.quest_clear)
                SceneController.GetInstance().SwitchPage(FooterButtonID.Mypage);
        }
    }
}
