// Stand-in for the game's server: friends (/api/friend) and gacha (/api/gacha); draws pick from the master characters and spend the friend points, tickets or coins the player holds.
using System;
using System.Collections.Generic;
using System.Reflection;
using Game.Api.Model;
using Game.Api.Model.PlayerSignIn;
using Game.BusinessEntities;

namespace GameServer
{
	public static class SocialApi
	{
		public static void Register()
		{
			Dictionary<string, Program.Handler> r = Program.routes;
			r["/api/friend/list"] = req => FriendList("friend", req.Int("present_status"));
			r["/api/friend/status"] = req => FriendList(req.Int("friend_status") == 0 ? "received" : "sent", 0);
			r["/api/friend/search"] = Search;
			r["/api/friend/request"] = req => Move(req, "", "sent", "フレンド申請", "既にフレンドか申請中のプレイヤーです");
			r["/api/friend/approve"] = req => Move(req, "received", req.Int("status") == 1 ? "friend" : "", "FRD002");
			r["/api/friend/cancel"] = req => Move(req, "sent", "", "FRD002");
			r["/api/friend/remove"] = req => Move(req, "friend", "", "FRD003");
			r["/api/friend/present"] = Present;
			r["/api/gacha/list"] = GachaList;
			r["/api/gacha/free"] = Draw;
			r["/api/gacha/payment"] = Draw;
		}

		static OtherPlayer Other(string playerId)
		{
			OtherPlayer other = State.others.Find(o => o.friend.player_id == playerId || o.complicate_id == playerId);
			if (other == null)
			{
				throw new ApiError("PLY001", "No such player.");
			}
			return other;
		}

		static BELFriendListFriend Shown(OtherPlayer other)
		{
			other.friend.is_friend = other.relation == "friend";
			return other.friend;
		}

		/// <summary>
		/// The players of one relation; present_status 1 asks only for the friends that no present
		/// went to today.
		/// </summary>
		static object FriendList(string relation, int presentStatus)
		{
			BELFriendListResponse res = new BELFriendListResponse();
			res.friend_list = new List<BELFriendListFriend>();
			foreach (OtherPlayer other in State.others)
			{
				if (other.relation == relation && (presentStatus != 1 || other.presentDay != State.Today()))
				{
					res.friend_list.Add(Shown(other));
				}
			}
			return res;
		}

		static object Search(Req req)
		{
			BELFriendSearchLogic.BELFriendSearchResponse res = new BELFriendSearchLogic.BELFriendSearchResponse();
			res.friend = Shown(Other(req.Str("complicate_id")));
			return res;
		}

		/// <summary>
		/// A friend request moving between lists: the target must be in the from list, and goes
		/// to the to list ("" for none). The refusal's reason is the message its popup shows.
		/// </summary>
		static object Move(Req req, string from, string to, string refusal, string reason = "Not possible with this player now.")
		{
			OtherPlayer other = Other(req.Str("target_player_id"));
			if ((other.relation ?? string.Empty) != from)
			{
				throw new ApiError(refusal, reason);
			}
			other.relation = to;
			return new Response();
		}

		/// <summary>
		/// A present to one friend (or to all that none went to today): the friend is marked with
		/// today's day; a second present to one friend on the same day is refused. The reply lists
		/// the friends a present can still go to.
		/// </summary>
		static object Present(Req req)
		{
			string target = req.Str("target_player_id");
			foreach (OtherPlayer other in State.others)
			{
				if (other.relation == "friend" && (target == null || other.friend.player_id == target))
				{
					if (other.presentDay == State.Today() && target != null)
					{
						throw new ApiError("FRD004", "A present went to this friend today.");
					}
					other.presentDay = State.Today();
				}
			}
			return FriendList("friend", 1);
		}

		/// <summary>
		/// Friends offered as quest guests, in the sign-in reply, each with the character it
		/// brings to the battle.
		/// </summary>
		public static List<GuestPlayerList> Guests()
		{
			List<GuestPlayerList> guests = new List<GuestPlayerList>();
			foreach (OtherPlayer other in State.others)
			{
				if (other.relation == "friend" || string.IsNullOrEmpty(other.relation))
				{
					GuestPlayerList guest = new GuestPlayerList();
					foreach (FieldInfo field in typeof(BELFriendListFriend).GetFields(BindingFlags.Public | BindingFlags.Instance))
					{
						field.SetValue(guest, field.GetValue(Shown(other)));
					}
					// What the quest start sends back for the guest: its lead character as the battle sees it.
					BELFriendListFriend f = other.friend;
					guest.battle_info = f.player_npc_character != null
						? QuestApi.UnitMember(f.player_npc_character, f.player_weapon, f.player_armor, f.player_accessory)
						: QuestApi.HeroMember(f.hero_character, f.player_name, f.player_weapon, f.player_armor, f.player_accessory);
					guests.Add(guest);
				}
			}
			return guests;
		}

		static object GachaList(Req req)
		{
			foreach (BELGachaEntity gacha in State.gachaList)
			{
				if (gacha.type == "friend_point")
				{
					gacha.having_num = State.player.player.friend_point;
				}
				else if (gacha.type == "coin")
				{
					gacha.having_num = State.player.player.coin;
				}
			}
			BELGachaListResponse res = new BELGachaListResponse();
			res.gacha_list = State.gachaList;
			return res;
		}

		/// <summary>
		/// A draw paid with friend points, tickets or coins: count characters picked at random from
		/// m_npc_character join the player.
		/// </summary>
		static object Draw(Req req)
		{
			int gachaId = req.Int("gacha_id");
			int count = Math.Max(1, req.Int("count"));
			BELGachaEntity gacha = State.gachaList.Find(g => g.gacha_info != null && g.gacha_info.Exists(i => i.gacha_id == gachaId));
			if (gacha == null)
			{
				throw new ApiError("GHA001", "No such gacha.");
			}
			BELGachaInfoEntity info = gacha.gacha_info.Find(i => i.gacha_id == gachaId);
			int cost = info.price;
			Player player = State.player.player;
			int having = gacha.type == "friend_point" ? player.friend_point : gacha.type == "coin" ? player.coin : gacha.having_num;
			if (having < cost)
			{
				throw new ApiError("GHA002", "Not enough to draw.");
			}
			List<int> pool = new List<int>(Master.Table("m_npc_character").Keys);
			if (pool.Count == 0)
			{
				throw new ApiError("GHA003", "Nothing to draw.");
			}
			if (gacha.type == "friend_point")
			{
				player.friend_point -= cost;
			}
			else if (gacha.type == "coin")
			{
				player.coin -= cost;
			}
			else
			{
				gacha.having_num -= cost;
			}
			BELGaChaFreeRespon res = new BELGaChaFreeRespon();
			res.result_npc = new List<PlayerNpcCharacter>();
			res.result_npc_proficiency = new List<PlayerNpcCharacterProficiency>();
			res.result_bonus = new List<PlayerMail>();
			for (int i = 0; i < count; i++)
			{
				PlayerNpcCharacter unit = UnitApi.NewUnit(pool[State.random.Next(pool.Count)]);
				res.result_npc.Add(unit);
				res.result_npc_proficiency.AddRange(State.player.player_npc_character_proficiency.FindAll(m => m.player_npc_character_id == unit.id));
			}
			res.friend_point = player.friend_point;
			res.coin = player.coin;
			res.consumes = new List<GachaConsume>();
			res.consumes.Add(Consume("coin", 0, player.coin));
			res.consumes.Add(Consume("friend_point", 0, player.friend_point));
			if (gacha.type == "ticket")
			{
				res.consumes.Add(Consume("ticket", gacha.consume_id, gacha.having_num));
			}
			res.gacha_info = gacha.gacha_info;
			return res;
		}

		static GachaConsume Consume(string type, int id, int having)
		{
			GachaConsume consume = new GachaConsume();
			consume.type = type;
			consume.consume_id = id;
			consume.having_num = having;
			return consume;
		}
	}
}
