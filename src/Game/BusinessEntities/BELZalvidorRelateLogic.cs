/*
 * Sends the device id, player uuid, app scheme and a caller-supplied code to the Zalvidor relate
 * endpoint. It passes the BELZalladexResponse to functionDel, or false with null when the reply
 * does not cast.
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
    public class BELZalvidorRelateLogic : BELGeneralAPILogic
    {
        /// <summary>
        /// Must be set before SendAPIRequest runs; it is sent unchanged under the code key.
        /// </summary>
        public string code;
        public override void SendAPIRequest()
        {
            JsonData jsonData = new JsonData();
            jsonData["device_id"] = AppSystemInfo.GetPlayerDeviceId();
            jsonData["secret_key"] = AppSystemInfo.GetPlayerUuid();
            jsonData["redirect_uri"] = AppSystemInfo.GetAppScheme();
            jsonData["code"] = code;
            string postJsonStr = jsonData.ToJson();
            StartCoroutine(APIs.Post<BELZalladexResponse>(APIs.SERVER_HOST + APIs.ZALVIDOR_RELATED, postJsonStr, HttpResponse));
        }
        public override void UpdateLocalDataAndCallDelegateFunction(object obj)
        {
            BELZalladexResponse response = obj as BELZalladexResponse;
            // A reply that does not cast to BELZalladexResponse is reported as failure with null.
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
