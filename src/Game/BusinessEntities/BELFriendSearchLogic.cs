/*
 * Looks up one player by complicateId and passes the found entry, converted to BEFriendInfo, to
 * functionDel.
 */
using Game.BusinessEntities;
using Game.GlobalData;
using Game.Api.Model;
using Game.Api;
using LitJson;
using Game.Api.Model.PlayerSignIn;

namespace Game.BusinessEntities
{
	public class BELFriendSearchLogic: BELGeneralAPILogic
	{
		public class BELFriendSearchResponse: Response
		{
			public BELFriendListFriend friend;
		}
		
		public string complicateId;
		public override void SendAPIRequest ()
		{
			// The generic error popup is turned off at send time, so the caller handles search
			// errors.
			usesGenericErrorPopup = false;
			LitJson.JsonData data = new LitJson.JsonData();
			data["complicate_id"] = complicateId;
			string json = data.ToJson();
			MyDebug.Log(json);
			StartCoroutine(Api.APIs.Post<BELFriendSearchResponse>(APIs.SERVER_HOST + APIs.FRIEND_SEARCH, json, HttpResponse));
		}
		
		public override void UpdateLocalDataAndCallDelegateFunction(object obj)
		{
			BELFriendSearchResponse response = obj as BELFriendSearchResponse;
			functionDel(true, BEFriendInfo.FriendInfoFromFriendListFriend(response.friend));
		}
	}
}
