/*
 * Fetches the charge limit table by posting an empty JSON object. Each ChargeInfoModel entry gives
 * a price for an age band from age_min to age_max. HttpResponse gives the delegate the raw reply,
 * as true on APIs.OK and as false otherwise.
 */
using System.Collections.Generic;
using Game.Api;
using Game.Api.Model;
using LitJson;
using UnityEngine;
namespace Game.BusinessEntities
{
    public class BELChargeInfoResponse : Response
    {
        public List<ChargeInfoModel> limit_list;
    }
    public class ChargeInfoModel
    {
        public int age_min;
        public int age_max;
        public double price;
    }
	public class BELChargeInfoLogic : BELGeneralAPILogic
	{
		public override void SendAPIRequest ()
		{
			StartCoroutine (APIs.Post<BELChargeInfoResponse> (APIs.SERVER_HOST + APIs.CHARGE_INFO, "{}", HttpResponse));
		}
		
		/// <summary>
		/// Reached only if something other than the HttpResponse override below calls it.
		/// </summary>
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
