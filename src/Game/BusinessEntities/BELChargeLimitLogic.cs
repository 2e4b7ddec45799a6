/*
 * Asks the charge-limit endpoint, with a GET, which prices are allowed for a currency. The reply
 * gives a price list and an age. HttpResponse gives the delegate the raw reply, as true on APIs.OK
 * and as false on any other status.
 */
using System.Collections.Generic;
using Game.Api;
using Game.Api.Model;
using LitJson;
using UnityEngine;
namespace Game.BusinessEntities
{
	public class BELChargeLimitResponse : Response
	{
        public List<int> price;
        public int age;
	}
	public class BELChargeLimitLogic : BELGeneralAPILogic
	{
        public class ChargeLimit
        {
            public string currency;
            public int[] price;
        }
        public string currency;
        public int[] price;
		public override void SendAPIRequest ()
		{
            ChargeLimit limit = new ChargeLimit();
            limit.currency = currency;
            limit.price = price;
            // The query is built by concatenation: currency "USD" with price {1, 5} gives
            // "?currency=USD&price=1&price=5", one price key per element in array order; price
            // must be non-null or the loop throws.
            string url = APIs.SERVER_HOST + APIs.CHARGE_LIMIT;
            url += "?currency="+currency;
            foreach (int p in price)
            {
                url += "&price=" + p.ToString();
            }
			StartCoroutine (APIs.Get<BELChargeLimitResponse> (url, HttpResponse));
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
