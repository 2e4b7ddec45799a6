/*
 * Requests a medal exchange. It posts the exchange entry id and how many times to exchange, and on
 * success passes the parsed BELMedalExchangeResponse to the callback if one is set. No local
 * player data is changed here, so any use of the returned reward and medal counts is left to the
 * callback.
 */
using Game.Api;

using LitJson;

namespace Game.BusinessEntities
{
    public class BEMedalExchangeLogic : BELGeneralAPILogic
    {
        public int id;
        public int exchange_num;


        public override void SendAPIRequest()
        {
            JsonData jsonData = new JsonData();
            jsonData["id"] = id;
            jsonData["exchange_num"] = exchange_num;

            string jsonString = jsonData.ToJson();
            base.StartCoroutine(APIs.Post<BELMedalExchangeResponse>
            (
                APIs.SERVER_HOST + APIs.MEDAL_EXCHANGE,
                jsonString,
                new APIs.HttpResponseHandler(this.HttpResponse)
            ));
        }
        public override void UpdateLocalDataAndCallDelegateFunction(object obj)
        {
            BELMedalExchangeResponse bELMedalExchangeResponse = obj as BELMedalExchangeResponse;

            if (functionDel != null)
            {
                functionDel(true, bELMedalExchangeResponse);
            }
        }
    }
}
