/*
 * Posts a purchase for server verification: currency, price, signed data and signature. The reply
 * gives current and additional coin counts and a background flag. HttpResponse gives the delegate
 * the raw reply, as true on APIs.OK and as false otherwise.
 */
using Game.Api;
using Game.Api.Model;
using LitJson;
using UnityEngine;
namespace Game.BusinessEntities
{
	public class BELChargeVerifyResponse : Response
	{
        public int current_coin;
        public int additional_coin;
        public bool is_background;
	}
	public class BELChargeVerifyLogic : BELGeneralAPILogic
	{
        public string currency;
        public float price;
        public string receipt;
        public string signed_data;
        public string signature;
		public override void SendAPIRequest ()
		{
            LitJson.JsonData jsonBody = new LitJson.JsonData();
            jsonBody["currency"] = currency;
            // The float price becomes a JSON number; the receipt field is not part of the body.
            jsonBody["price"] = price;
            jsonBody["signed_data"] = signed_data;
            jsonBody["signature"] = signature;
            string bodyString = jsonBody.ToJson();
            MyDebug.Log("lbddk BELChargeVerifyLogic:"+bodyString);
			StartCoroutine (APIs.Post<BELChargeVerifyResponse> (APIs.SERVER_HOST + APIs.CHARGE_VERIFY, bodyString, HttpResponse));
		}
		
		public override void UpdateLocalDataAndCallDelegateFunction (object obj)
		{
			functionDel (true, obj);
		}
		
		public override void HttpResponse (object obj, string status)
		{
			Response res = obj as Response;
			if(status==APIs.OK) {
				functionDel(true, obj);
			}
			else {
				functionDel(false, obj);
			}
		}
	}
}
