/*
 * Posts an empty JSON object to the charge-check endpoint, whose reply holds an is_success flag.
 * HttpResponse bypasses the update hook.
 */
using Game.Api;
using Game.Api.Model;
using LitJson;
using UnityEngine;
namespace Game.BusinessEntities
{
	public class BELChargeCheckResponse : Response
	{
        public bool is_success;
	}
	public class BELChargeCheckLogic : BELGeneralAPILogic
	{
		public override void SendAPIRequest ()
		{
            string bodyString = "{}";
			StartCoroutine (APIs.Post<BELChargeCheckResponse> (APIs.SERVER_HOST + APIs.CHARGE_CHECK, bodyString, HttpResponse));
		}
		
		public override void UpdateLocalDataAndCallDelegateFunction (object obj)
		{
			functionDel (true, obj);
		}
		
		/// <summary>
		/// The HTTP status alone decides the flag: APIs.OK gives true, and anything else gives
		/// false.
		/// </summary>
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
