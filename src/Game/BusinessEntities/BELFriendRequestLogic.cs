/*
 * Friend operation posting to FRIEND_REQUEST, with a loading view and no generic error popup. Its
 * SendAPIRequest builds target_player_id, plus status only when status is not -1. This constructor
 * leaves status at -1.
 */
using Game.BusinessEntities;
using Game.GlobalData;
using Game.Api.Model;
using Game.Api;
using LitJson;

namespace Game.BusinessEntities
{
	public class BELFriendRequestLogic: BELFriendOperationGeneralLogic
	{
		public BELFriendRequestLogic():base()
		{
			requestHost = APIs.SERVER_HOST + APIs.FRIEND_REQUEST;
			usesGenericErrorPopup = false;
			needLoadingView = true;
		}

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
	}
}
