/*
 * Refreshes mail. It posts an empty body and stores the unread count and the full mail list from
 * the reply in place of the local ones. It then asks the scene controller to update its badge and,
 * if a callback is set, calls it with no payload.
 */
using Game.Api;
using LitJson;
using Game.Api.Model;
using UnityEngine;
using System.Collections.Generic;
using Game.Api.Model.PlayerSignIn;

namespace Game.BusinessEntities
{
    public class BELUpdateMailResponse : Api.Model.Response
    {
        public int mail_unread_count;
        public List<PlayerMail> player_mail;
    }

    public class BELUpdateMailLogic : BELGeneralAPILogic {
        public override void SendAPIRequest()
        {
            base.StartCoroutine(APIs.Post<BELUpdateMailResponse>(
                APIs.SERVER_HOST + APIs.MAIL_UPDATE,
                "{}",
                new APIs.HttpResponseHandler(this.HttpResponse)));
        }

        public override void UpdateLocalDataAndCallDelegateFunction(object obj)
        {
            BELUpdateMailResponse response = obj as BELUpdateMailResponse;
           
            GlobalData.PlayerData.playerSignInResponseData.mail_unread_count = response.mail_unread_count;
			GlobalData.PlayerData.playerSignInResponseData.player_mail = response.player_mail;

            // Runs only after both mail fields have been stored.
            Scene.Common.SceneController.GetInstance().UpdateBadge();
            if (functionDel != null)
                functionDel(true, null);
        }
    }
}
