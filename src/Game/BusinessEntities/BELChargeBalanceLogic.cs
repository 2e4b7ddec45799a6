/*
 * Posts an empty JSON object to the charge-balance endpoint and reads back paid and free coin
 * counts. The update hook passes the typed reply with true; it is null if the cast fails.
 */
using Game.Api;
using Game.Api.Model;
using LitJson;
using UnityEngine;
namespace Game.BusinessEntities
{
	public class BELChargeBalanceResponse : Response
	{
        public int paid_coin;
        public int free_coin;
	}
	public class BELChargeBalanceLogic : BELGeneralAPILogic
	{
		public override void SendAPIRequest ()
		{
            string bodyString = "{}";
			StartCoroutine (APIs.Post<BELChargeBalanceResponse> (APIs.SERVER_HOST + APIs.CHARGE_BALANCE, bodyString, HttpResponse));
		}
		
		public override void UpdateLocalDataAndCallDelegateFunction (object obj)
		{
            BELChargeBalanceResponse response = obj as BELChargeBalanceResponse;
			functionDel (true, response);
		}
	}
}
