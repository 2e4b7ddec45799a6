/*
 * Fetches either the accepted friend list or a pending request list. Each entry is turned into a
 * BEFriendInfo and handed to functionDel. The pending list with friend_status 0 also refreshes the
 * friend request badge count.
 */
using Game.BusinessEntities;
using Game.GlobalData;
using System.Collections.Generic;
using Game.Api.Model;
using Game.Api;
using LitJson;
using Game.Api.Model.PlayerSignIn;
using Game.Scene.Common;

namespace Game.BusinessEntities
{
	/// <summary>
	/// One friend entry as parsed from a reply, also used by the present and search replies.
	/// FriendInfoFromFriendListFriend converts it to BEFriendInfo.
	/// </summary>
	public class BELFriendListFriend
	{
		public int m_sword_skill_id;
		public int vit;
		public HeroCharacter hero_character;
		public PlayerNpcCharacter player_npc_character;
		public string player_name;
		public bool is_friend;
		public int character_type;
		public int _lv;
		public PlayerAccessory player_accessory;
		public int hp;
		public int men;
		public int intl;
		public PlayeArmor player_armor;
		public int str;
		public string player_id;
		public int m_avatar_hair;
		public int m_avatar_face;
		public PlayerWeapon player_weapon;
		public string display_comment;
		public int status;
		public double last_time_value;
		public string last_time_type;
		public int friend_point;
	}
	public class BELFriendListResponse: Response
	{
		public List<BELFriendListFriend> friend_list;
	}
}

namespace Game.BusinessEntities
{
	public class BELFriendListLogic: BELGeneralAPILogic
	{
		/// <summary>
		/// Picks both the endpoint and the payload: FRIEND_PENDING_LIST with status and
		/// friend_status, or FRIEND_LIST with present_status only.
		/// </summary>
		public bool isPendingList;
		public int present_status;//status use in friend present
		public int friend_status;
		public override void SendAPIRequest ()
		{
			string json = "{}";
			if(isPendingList)
			{
				LitJson.JsonData data = new LitJson.JsonData();
				// Pending requests always send status 2.
				data["status"] = 2;
				data["friend_status"] = friend_status;
				json = data.ToJson();
			}
			else
			{
				LitJson.JsonData data = new LitJson.JsonData();
				data["present_status"] = present_status;
				json = data.ToJson();
			}
			if(isPendingList)
			{
				StartCoroutine(Api.APIs.Post<BELFriendListResponse>(APIs.SERVER_HOST + APIs.FRIEND_PENDING_LIST, json, HttpResponse));
			}
			else
			{
				StartCoroutine(Api.APIs.Post<BELFriendListResponse>(APIs.SERVER_HOST + APIs.FRIEND_LIST, json, HttpResponse));
			}
			
		}

		public override void UpdateLocalDataAndCallDelegateFunction(object obj)
		{
			BELFriendListResponse response = obj as BELFriendListResponse;
			List<BEFriendInfo> argFriends = new List<BEFriendInfo>();
			// A missing friend_list yields an empty list, not null.
			if(response.friend_list != null)
			{
				foreach(BELFriendListFriend friend in response.friend_list)
				{
					argFriends.Add(BEFriendInfo.FriendInfoFromFriendListFriend(friend));
				}
			}

			// Only the pending list with friend_status 0 sets friend_request_count, then asks the
			// scene to redraw badges.
			if(isPendingList && friend_status == 0)
			{
				PlayerData.playerSignInResponseData.friend_request_count = argFriends.Count;
				SceneController.GetInstance().UpdateBadge();
			}
			functionDel(true, argFriends);
		}
	}
}
