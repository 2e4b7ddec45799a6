/*
 * Sends the stored device id, the player uuid and the app scheme as redirect_uri to the Zalvidor
 * login endpoint. It then passes the BELZalladexResponse to functionDel.
 */
using Game.Api;
using Game.Util;
using UnityEngine;
using Game.Api.Model;
using Game.Scene;
using LitJson;
using Game.Scene.Common;
using Game.Language;

namespace Game.BusinessEntities
{
    public class BELZalvidorLoginLogic : BELGeneralAPILogic
    {

        public override void SendAPIRequest()
        {
            JsonData jsonData = new JsonData();
            jsonData["device_id"] = AppSystemInfo.GetPlayerDeviceId();
            jsonData["secret_key"] = AppSystemInfo.GetPlayerUuid();
            jsonData["redirect_uri"] = AppSystemInfo.GetAppScheme();
            string postJsonStr = jsonData.ToJson();
            StartCoroutine(APIs.Post<BELZalladexResponse>(APIs.SERVER_HOST + APIs.ZALVIDOR_LOGIN, postJsonStr, HttpResponse));
        }
        public override void UpdateLocalDataAndCallDelegateFunction(object obj)
        {
            BELZalladexResponse response = obj as BELZalladexResponse;
            // A reply that does not cast to BELZalladexResponse is reported as failure with null
            // instead of the reply.
            if (functionDel != null && response != null)
            {
                functionDel(true, response);
            }
            else
            {
                functionDel(false, null);
            }
        }

    }
}
