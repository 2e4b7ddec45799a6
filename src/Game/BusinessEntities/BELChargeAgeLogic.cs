/*
 * Sends the player's birth year, month and day to the charge-age endpoint; the reply carries an
 * age. The HttpResponse override hands the raw reply to the delegate, as true only on APIs.OK and
 * as false on any other status.
 */
using Game.Api;
using Game.Api.Model;
using LitJson;
using UnityEngine;
namespace Game.BusinessEntities
{
	public class BELChargeAgeResponse : Response
	{
		public int age;
	}
	public class BELChargeAgeLogic : BELGeneralAPILogic
	{
		public int birth_year;
		public int birth_month;
		public int birth_day;
		public override void SendAPIRequest ()
		{
            LitJson.JsonData jsonBody = new LitJson.JsonData();
            jsonBody["birth_year"] = birth_year;
            jsonBody["birth_month"] = birth_month;
            jsonBody["birth_day"] = birth_day;
            string bodyString = jsonBody.ToJson();
            MyDebug.Log(bodyString);
			StartCoroutine (APIs.Post<BELChargeAgeResponse> (APIs.SERVER_HOST + APIs.CHARGE_AGE, bodyString, HttpResponse));
		}
		
		public override void UpdateLocalDataAndCallDelegateFunction (object obj)
		{
            BELChargeAgeResponse response = obj as BELChargeAgeResponse;
			functionDel (true, response);
		}
		
		/// <summary>
		/// Calling the delegate directly here means UpdateLocalDataAndCallDelegateFunction is not
		/// invoked from this path.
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
