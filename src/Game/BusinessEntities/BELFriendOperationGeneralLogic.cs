/*
 * Shared request for friend operations that target one player. A subclass constructor sets
 * requestHost and may set status. The reply carries no data, so the callback gets null.
 */
using Game.BusinessEntities;
using Game.GlobalData;
using Game.Api.Model;
using Game.Api;
using LitJson;
using Game.Api.Model.PlayerSignIn;

namespace Game.BusinessEntities
{
	public class BELFriendOperationGeneralLogic: BELGeneralAPILogic
	{
		public string targetPlayerId;
		public bool accepted;
		protected string requestHost;
		/// <summary>
		/// -1 leaves status out of the request. Any other value adds status 1 or 2 from accepted;
		/// the stored number itself is never sent.
		/// </summary>
		protected int status = -1;
		public override void SendAPIRequest ()
		{
			string json = "{}";
			LitJson.JsonData data = new LitJson.JsonData();

			data["target_player_id"] = targetPlayerId;
			if(status != -1)
			{
				data["status"] = accepted ? 1 : 2;
			}
			json = data.ToJson();

			MyDebug.Log("sending request to :" + requestHost);
			MyDebug.Log(json);
			StartCoroutine(Api.APIs.Post<Response>(requestHost, json, HttpResponse));
		}

		public override void UpdateLocalDataAndCallDelegateFunction(object obj)
		{
			functionDel(true, null);
		}
	}
}
