/*
 * Checks logic the screens run without a server: the unit and equipment sort orders, the special
 * quest deadline label, which mails a claim-all passes on, and the unit sell list's limit and
 * price total. Small builders make units and equipment from the fields these tests set, and Ids
 * turns any sorted list into master ids, so each expected order is one list of numbers. The gift
 * list and sell list tests build prefabs from Resources and set their non-public list fields
 * through reflection before calling the click handlers, then read the result back from labels or
 * from another component.
 */
using System.Collections.Generic;
using System.Reflection;
using Game.Api.Model.PlayerSignIn;
using Game.BusinessEntities;
using Game.GlobalData;
using Game.Language;
using Game.Manager;
using Game.MasterEntities;
using Game.Scene;
using Game.Scene.Equipment;
using Game.Scene.MyPage;
using Game.Scene.Common;
using Game.Scene.Quest;
using Game.Scene.Unit;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// What the screens compute: the order of their lists, the deadline text and what a claim-all sends.
	/// </summary>
	public class ScreenTests
	{
		/// <summary>
		/// Id is set equal to the master id, so the ids read back are the ones given here; party -1
		/// keeps a unit out of the party, npc false gives the hero, and every unit gets an
		/// elemental with ID 1.
		/// </summary>
		static BEPlayerCharacterInfo Unit(int masterId, int lv, int rarity, bool npc = true, int party = -1, int exp = 0)
		{
			BEPlayerCharacterInfo c = new BEPlayerCharacterInfo();
			c.masterId = masterId;
			c.id = masterId;
			c.currentLv = lv;
			c.rarity = rarity;
			c.isNPC = npc;
			c.partyPosition = party;
			c.currentExp = exp;
			c.elemental = new MElemental { ID = 1 };
			return c;
		}

		/// <summary>
		/// A held item gets noHolder false plus a holder id and holder object, which is what sorts
		/// it ahead of the others below.
		/// </summary>
		static BEEquipment Equipment(int masterId, int lv, int rarity, bool held = false)
		{
			BEEquipment e = new BEEquipment();
			e.masterId = masterId;
			e.id = masterId;
			e.lv = lv;
			e.rarity = rarity;
			e.type = EquipmentType.EquipmentWeapon;
			e.quality = new MWeaponQuality { ID = 1 };
			e.noHolder = !held;
			if (held)
			{
				e.holderId = 1;
				e.holder = new BEPlayerCharacterInfo();
			}
			return e;
		}

		/// <summary>
		/// Keeps list order, so a sort result is compared as a plain sequence of master ids.
		/// </summary>
		static List<int> Ids(IEnumerable<BEBusinessEntity> list)
		{
			List<int> ids = new List<int>();
			foreach (BEBusinessEntity e in list)
			{
				ids.Add(e.masterId);
			}
			return ids;
		}

		[Fact]
		public void UnitListsPutThePartyFirstThenTheHeroThenSortByTheChosenKey()
		{
			// Traced by level: 3 is in the party and 4 is the hero; then 7 at level 40; 5 and 2 at
			// level 30, rarity 4 before 3; 1 and 6 at level 10 with equal rarity, lower id first.
			List<BEPlayerCharacterInfo> units = new List<BEPlayerCharacterInfo>
			{
				Unit(1, 10, 3),
				Unit(2, 30, 3),
				Unit(3, 5, 5, party: 0),
				Unit(4, 1, 1, npc: false),
				Unit(5, 30, 4),
				Unit(6, 10, 3),
				Unit(7, 40, 2),
			};
			// Level from high to low, ties by rarity from high to low, then by the lower master id.
			Assert.Equal(new List<int> { 3, 4, 7, 5, 2, 1, 6 }, Ids(SortUnitList.SortUnitListOf(units, SortType.Level)));
			// By rarity, after the party member and the hero: 5 at rarity 4, then the rarity 3
			// units with 2 at level 30 before 1 and 6 at level 10, and 7 at rarity 2 last, so
			// rarity ties fall back to level.
			Assert.Equal(new List<int> { 3, 4, 5, 2, 1, 6, 7 }, Ids(SortUnitList.SortUnitListOf(units, SortType.Rarity)));

			// Experience order: low level first, more exp first within a level.
			List<BEPlayerCharacterInfo> materials = new List<BEPlayerCharacterInfo>
			{
				Unit(1, 20, 3, exp: 10),
				Unit(2, 5, 3, exp: 10),
				Unit(3, 5, 3, exp: 90),
			};
			// Units 2 and 3 share level 5 and come before unit 1 at level 20; within level 5, unit
			// 3 with 90 exp leads unit 2 with 10.
			Assert.Equal(new List<int> { 3, 2, 1 }, Ids(SortUnitList.SortUnitListOf(materials, SortType.GetExperience)));
		}

		[Fact]
		public void EquipmentListsPutHeldItemsFirstAndEventsFirstForProduce()
		{
			List<BEEquipment> items = new List<BEEquipment>
			{
				Equipment(1, 5, 3),
				Equipment(2, 9, 2),
				Equipment(3, 1, 1, held: true),
				Equipment(4, 5, 4),
			};
			// Item 3 is held and leads; 2 at level 9 follows; 4 and 1 share level 5, and rarity 4
			// puts 4 ahead of 1.
			Assert.Equal(new List<int> { 3, 2, 4, 1 }, Ids(SortEquipmentList.SortUnitListOf(items, SortType.Level)));
			// After the held item: 4, 1, 2 at rarity 4, 3 and 2.
			Assert.Equal(new List<int> { 3, 4, 1, 2 }, Ids(SortEquipmentList.SortUnitListOf(items, SortType.Rarity)));

			// The axe has the highest rarity yet sorts after both category 2 items, and the event
			// item leads although its category 9 is the highest, so event beats category and
			// category beats rarity.
			BEEquipment sword = Equipment(10, 1, 3);
			sword.weaponCategoryId = 2;
			BEEquipment axe = Equipment(11, 1, 5);
			axe.weaponCategoryId = 3;
			BEEquipment spear = Equipment(12, 1, 1);
			spear.weaponCategoryId = 2;
			BEEquipment eventItem = Equipment(13, 1, 1);
			eventItem.weaponCategoryId = 9;
			eventItem.isEvent = true;
			// Events first, then by weapon category from low to high, then rarity from high to low.
			Assert.Equal(new List<int> { 13, 10, 12, 11 }, Ids(SortEquipmentList.SortForProduce(new List<BEEquipment> { sword, axe, spear, eventItem })));
		}

		[Fact]
		public void SpecialQuestDeadlineShowsTheLargestUnitLeftAndAMinimumInRed()
		{
			// Replaces PlayerData's sign-in record with a bare player whose HpInfo is empty.
			PlayerData.playerSignInResponseData = new PlayerSignInResponseData { player = new Game.Api.Model.PlayerSignIn.Player { hp_info = new HpInfo() } };
			int now = BEPlayerInfo.GetCurrentLocalTimeStamp();
			string red = LanguageJP.QuestSpecialGroupTimeLabelRed;

			// A zero deadline gives an empty label.
			Assert.Equal(string.Empty, QuestSpecialItemScript.DeadlineLabelTextFromTimestampAndChangeColorScale(0, TimeUnitScale.Hour, TimeUnitScale.Hour));
			// The extra 600 seconds keep the time left above two whole days even if the clock
			// moves on between reading now and the call.
			Assert.Equal(string.Format(LanguageJP.QuestSpecialGroupTimeLabelDay, 2),
				QuestSpecialItemScript.DeadlineLabelTextFromTimestampAndChangeColorScale(now + 2 * 86400 + 600, TimeUnitScale.Hour, TimeUnitScale.Hour));
			// Three hours and ten minutes left shows only the largest unit, 3 hours.
			Assert.Equal(string.Format(LanguageJP.QuestSpecialGroupTimeLabelHour, 3),
				QuestSpecialItemScript.DeadlineLabelTextFromTimestampAndChangeColorScale(now + 3 * 3600 + 600, TimeUnitScale.Hour, TimeUnitScale.Hour));
			// Under an hour with hours as the smallest unit: "1 hour", in red.
			Assert.Equal(string.Format(red, string.Format(LanguageJP.QuestSpecialGroupTimeLabelHour, 1)),
				QuestSpecialItemScript.DeadlineLabelTextFromTimestampAndChangeColorScale(now + 1800, TimeUnitScale.Hour, TimeUnitScale.Hour));
			// With minutes as the smallest unit, the minutes show and stay plain while above the red scale.
			Assert.Equal(string.Format(LanguageJP.QuestSpecialGroupTimeLabelMinute, 30),
				QuestSpecialItemScript.DeadlineLabelTextFromTimestampAndChangeColorScale(now + 1830, TimeUnitScale.Minute, TimeUnitScale.Hour));
			// Twenty seconds left still shows 1 minute, not 0, and is not wrapped in the red
			// format.
			Assert.Equal(string.Format(LanguageJP.QuestSpecialGroupTimeLabelMinute, 1),
				QuestSpecialItemScript.DeadlineLabelTextFromTimestampAndChangeColorScale(now + 20, TimeUnitScale.Minute, TimeUnitScale.Hour));
		}

		[Fact]
		public void ClaimAllSendsAtMostTwentyUnreadMailsNewestFirst()
		{
			// The mails that are sent are read back from a BELMailReceiveLogic on the same object
			// as the gift list.
			GameObject view = (GameObject)Object.Instantiate(Resources.Load("prefab/MyPageGiftList"));
			MyPageGiftList list = view.GetComponent<MyPageGiftList>();
			List<PlayerMail> mails = new List<PlayerMail>();
			// Thirty mails, ids 0 to 29, all unread except 28, so the unread ones outnumber the
			// limit of twenty.
			for (int i = 0; i < 30; i++)
			{
				mails.Add(new PlayerMail { id = i, is_new = i != 28 });
			}
			// playerMailList is not public, so reflection sets it directly.
			typeof(MyPageGiftList).GetField("playerMailList", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(list, mails);

			list.onBtnClicked();

			List<PlayerMail> sent = view.GetComponent<BELMailReceiveLogic>().playerMailList;
			Assert.Equal(20, sent.Count);
			// Newest first with 28 skipped as read: 29, 27, 26 and on down to 9 at index 19,
			// leaving ids 0 to 8 unsent.
			Assert.Equal(29, sent[0].id);
			Assert.Equal(27, sent[1].id);
			Assert.Equal(9, sent[19].id);
			Object.Destroy(view);
		}

		[Fact]
		public void UnitSellListTakesAtMostTenUnitsAndTotalsTheirPrices()
		{
			LoadManager.LoadMasterCSVData();
			// The inventory of type 1 carries a total of 50, the figure that appears after the
			// slash in the own-count label checked at the end.
			PlayerData.GetPlayerData(LitJson.JsonMapper.ToObject<PlayerSignInResponse>(@"{
				""player"": { ""id"": ""p1"", ""_lv"": 5, ""_complicate_id"": ""123"", ""hp_info"": { ""hp"": 10, ""max_hp"": 10 } },
				""hero_character"": { ""m_avatar_type_id"": 1, ""m_elemental_id"": 1, ""_lv"": 1, ""m_weapon_category_id"": 1, ""player_weapon_id"": 11 },
				""player_weapon"": [ { ""id"": 11, ""m_weapon_id"": 1, ""level"": 1, ""status"": 1, ""_character_type"": 1 } ],
				""player_inventory"": [ { ""_inventory_type"": 1, ""_total_amount"": 50 } ],
				""player_npc_character"": [], ""player_mail"": [], ""player_character_proficiency"": [ { ""id"": 61, ""m_weapon_category_id"": 1, ""_lv"": 1 } ],
				""player_npc_character_proficiency"": [], ""player_party"": [], ""player_party_detail"": [],
				""player_quest_clear"": {}, ""m_awake_already_npc_character_ids"": []
			}"));
			GameObject view = (GameObject)Object.Instantiate(Resources.Load("prefab/UnitSellList"));
			UnitSellList sellList = view.GetComponent<UnitSellList>();
			// BindControl is non-public on BaseList and runs here through reflection before its
			// itemList is read.
			typeof(BaseList).GetMethod("BindControl", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(sellList, null);
			List<ListItem> rows = (List<ListItem>)typeof(BaseList).GetField("itemList", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(sellList);
			// Eleven rows priced 100 up to 1100, one more than the list will take.
			for (int i = 0; i < 11; i++)
			{
				ListItem row = ((GameObject)Object.Instantiate(Resources.Load("prefab/ListItem"))).GetComponent<ListItem>();
				BEPlayerCharacterInfo unit = Unit(100 + i, 1, 1);
				unit.sellPrice = 100 * (i + 1);
				row.itemObject = unit;
				rows.Add(row);
			}
			UILabel count = view.transform.FindChild("footPanel/SelectedValue").GetComponent<UILabel>();
			UILabel coins = view.transform.FindChild("footPanel/CoinValue").GetComponent<UILabel>();

			for (int i = 0; i < 11; i++)
			{
				sellList.OnItemClickCallback(rows[i]);
			}
			// The eleventh tap is refused: ten units priced 100 to 1000.
			Assert.Equal("10/10", count.text);
			// 100 + 200 + ... + 1000 = 5500, shown with a thousands comma.
			Assert.Equal("5,500", coins.text);

			// Dropping one frees a place for the eleventh.
			sellList.OnItemClickCallback(rows[0]);
			// The total drops to 5400 with row 0 gone.
			Assert.Equal("9/10", count.text);
			sellList.OnItemClickCallback(rows[10]);
			Assert.Equal("10/10", count.text);
			// 5500 - 100 + 1100 = 6500.
			Assert.Equal("6,500", coins.text);
			Assert.Equal("11/50", view.transform.FindChild("bgOwnNum/lblOwnNum").GetComponent<UILabel>().text);
			Object.Destroy(view);
		}
	}
}
