/*
 * Sends a friend present, optionally to one target player. The returned friend list is converted
 * to BEFriendInfo entries for functionDel.
 */
using Game.BusinessEntities;
using Game.GlobalData;
using System.Collections.Generic;
using Game.Api.Model;
using Game.Api;
using LitJson;
using Game.Api.Model.PlayerSignIn;

namespace Game.BusinessEntities
{
	public class BELFriendPresentLogic: BELGeneralAPILogic
	{
		public string targetPlayerId = string.Empty;
		public int mFriendPresentId;
		public override void SendAPIRequest ()
		{
			string json = "{}";
			LitJson.JsonData data = new LitJson.JsonData();
			// An empty targetPlayerId leaves the target field out of the request.
			if(targetPlayerId.Length > 0)
			{
				data["target_player_id"] = targetPlayerId;
			}
			data["m_friend_present_id"] = mFriendPresentId;
			json = data.ToJson();
			StartCoroutine(Api.APIs.Post<BELFriendListResponse>(APIs.SERVER_HOST + APIs.FRIEND_PRESENT, json, HttpResponse));
		}

		public override void UpdateLocalDataAndCallDelegateFunction(object obj)
		{
			BELFriendListResponse response = obj as BELFriendListResponse;
			List<BEFriendInfo> argFriends = new List<BEFriendInfo>();
			// A missing friend_list yields an empty list.
			if(response.friend_list != null)
			{
				foreach(BELFriendListFriend friend in response.friend_list)
				{
					argFriends.Add(BEFriendInfo.FriendInfoFromFriendListFriend(friend));
				}
			}
			
			functionDel(true, argFriends);
		}
	}
}
