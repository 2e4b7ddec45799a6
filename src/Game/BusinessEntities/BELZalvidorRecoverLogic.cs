/*
 * Sends the device id, player uuid and a caller-supplied passcode to the Zalvidor recover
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
    /// <summary>
    /// Recovers the account with a passcode. Unlike the other Zalvidor calls, no redirect_uri is
    /// sent.
    /// </summary>
    public class BELZalvidorRecoverLogic : BELGeneralAPILogic
    {
        /// <summary>
        /// Must be set before SendAPIRequest runs; it is sent unchanged under the passcode key.
        /// </summary>
        public string passcode;
        public override void SendAPIRequest()
        {
            JsonData jsonData = new JsonData();
            jsonData["device_id"] = AppSystemInfo.GetPlayerDeviceId();
            jsonData["secret_key"] = AppSystemInfo.GetPlayerUuid();
            jsonData["passcode"] = passcode;
            string postJsonStr = jsonData.ToJson();
            StartCoroutine(APIs.Post<BELZalladexResponse>(APIs.SERVER_HOST + APIs.ZALVIDOR_RECOVER, postJsonStr, HttpResponse));
        }
        public override void UpdateLocalDataAndCallDelegateFunction(object obj)
        {
            BELZalladexResponse response = obj as BELZalladexResponse;
            // Success requires both a callback and a reply of the expected type; otherwise the
            // failure branch runs.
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
