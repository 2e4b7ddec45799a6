/*
 * Runs the seed player's unit, equipment, item and shop screens by command scripts. Each test
 * joins a screen prefix with taps, slides, types, waits and shows, runs it through Session.Play,
 * then checks the dumped text and the player data in Session.Server. A prepare callback, where
 * given, changes the server data first. The money checks all start from the same 5,000: selling
 * for 120 gives 5,120, and training for 1,900 leaves 3,100. So each test counts on the seed player
 * as seeded, not as an earlier test left it.
 */
using System.Linq;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The unit and inventory jobs, run by the player's commands from the title on the seed player.
	/// </summary>
	[Collection("player")]
	public class UnitJobTests
	{
		/// <summary>
		/// Home page, then the footer's unit tab; the waits let each screen finish opening before
		/// the next command.
		/// </summary>
		const string Units = Session.Home + "wait 2\ntap UIContainer/footer#OnUnitClicked\nwait 2\n";
		/// <summary>
		/// The same path to the footer's inventory tab; most inventory tests then tap a
		/// sub-screen's button.
		/// </summary>
		const string Inventory = Session.Home + "wait 2\ntap UIContainer/footer#OnInventryClicked\nwait 2\n";
		const string Core = "UIContainer/coreContainer/";

		[Fact]
		public void UnitListSortsByIntelligence()
		{
			// The third row is dumped in the first order, then the list is sorted by INT and
			// dumped whole.
			string shown = Session.Play(Units + "tap " + Core + "unitView/grid/listBtn\nwait 2\nshow " + Core + "unitList/scrollView/grid/playerNpcCharacter_2\n"
				+ "tap " + Core + "unitList/sortPanel/sortBtn\nwait 1\ntap " + Core + "equipmentSort#EquipmentSort_OnBtnIntClicked\nwait 1\nshow " + Core + "unitList");
			// By rarity the third row is a level 1 Luke; by INT (the party's unit first) it is an Elina.
			Assert.Contains("playerNpcCharacter_2\n  lblSortField \"Lv.1\" sprite=\n", shown);
			Assert.Contains("sortTitle \"INT\"", shown);
			// The label is eight spaces deep here because the whole list is dumped: unitList,
			// scrollView, grid and the row each add two, against two spaces when the row itself is
			// shown.
			Assert.Contains("playerNpcCharacter_2\n        lblSortField \"INT 50\"", shown);
			Assert.Contains("playerNpcCharacter_4\n        lblSortField \"INT 30\"", shown);
		}

		[Fact]
		public void UnitDetailShowsTheUnitsNameAndExperience()
		{
			// Row 0 opens its detail, which is dumped whole.
			string shown = Session.Play(Units + "tap " + Core + "unitView/grid/listBtn\nwait 2\n"
				+ "tap " + Core + "unitList/scrollView/grid/playerNpcCharacter_0#ItemOnClicked\nwait 2\nshow " + Core + "UnitDetail");
			Assert.Contains("nameLabel \"剣士ルーク\"", shown);
			// An empty experience bar, with 200 more points needed.
			Assert.Contains("expBar value=0\n", shown);
			Assert.Contains("needExpLabel \"200\"", shown);
		}

		[Fact]
		public void FavouriteUnitIsMarkedAndCannotBeSold()
		{
			// Row 2 is made a favourite in its detail, and two returns lead back to the unit top.
			// The sell list then refuses the same row.
			string shown = Session.Play(Units + "tap " + Core + "unitView/grid/listBtn\nwait 2\n"
				+ "tap " + Core + "unitList/scrollView/grid/playerNpcCharacter_2#ItemOnClicked\nwait 2\ntap " + Core + "UnitDetail/favoriteBtn#OnCharacterFavoriteClicked\nwait 2\n"
				+ "show " + Core + "UnitDetail/favoriteBtn\ntap UIContainer/header#OnReturnButtonClicked\nwait 2\ntap UIContainer/header#OnReturnButtonClicked\nwait 2\n"
				+ "tap " + Core + "unitView/grid/leaveBtn\nwait 2\ntap " + Core + "unitSellList/scrollView/grid/playerNpcCharacter_2#ItemOnClicked\nwait 1\nshow " + Core + "unitSellList/footPanel");
			Assert.Contains("favoriteBtn sprite=addFavoriteBtn_Detail_active", shown);
			// The tap leaves the count at 0 of the 10 that may be chosen.
			Assert.Contains("SelectedValue \"0/10\"", shown);
			// Exactly one unit carries the flag on the server.
			Assert.Single(Session.Server.player_npc_character, u => u.is_favorite);
			// The run must not log BossPartyManage at all.
			Assert.DoesNotContain("BossPartyManage", Session.Log);
		}

		[Fact]
		public void HeroChangesWeaponType()
		{
			string detail = Core + "UnitDetail/";
			// The current category is tapped first, which changes nothing and leaves the list open
			// to be dumped. Then the entry marked @1 is tapped and its popup confirmed.
			string shown = Session.Play(Units + "tap " + Core + "unitView/grid/listBtn\nwait 2\ntap " + Core + "unitList/scrollView/grid/playerCharacter#ItemOnClicked\nwait 2\n"
				+ "tap " + detail + "weaponCategorChange\nwait 1\ntap " + Core + "UnitCategoryList/grid/UnitCategoryListItem(Clone)#OnClick\nwait 1\nshow " + Core + "UnitCategoryList/grid\n"
				+ "tap " + Core + "UnitCategoryList/grid/UnitCategoryListItem(Clone)@1#OnClick\nwait 1\ntap " + Core + "popup#OnBtnConfirmClicked\nwait 2\nshow " + detail + "weaponCategoryName\nshow " + detail + "equipmentPanel/weaponPanel");
			// The category in use is no change: the list stays.
			Assert.Contains("Name \"細剣\"", shown);
			Assert.Contains("weaponCategoryName \"細剣\"", shown);
			// "---" matches the server's weapon id 0 beside the new category 2: the change leaves
			// the hero with no weapon.
			Assert.Contains("weaponPanel\n  name \"---\"", shown);
			Assert.Equal(2, Session.Server.hero_character.m_weapon_category_id);
			Assert.Equal(0, Session.Server.hero_character.player_weapon_id);
		}

		[Fact]
		public void UnitDetailPagesBackToAUnitsArmourAndItsEffectButton()
		{
			string detail = Core + "UnitDetail/";
			// Next twice and front once end one unit after the hero; that unit's armour panel and
			// effect button are dumped.
			string shown = Session.Play(Units + "tap " + Core + "unitView/grid/listBtn\nwait 2\ntap " + Core + "unitList/scrollView/grid/playerCharacter#ItemOnClicked\nwait 2\n"
				+ "tap " + detail + "nextBtn#nextDrag\nwait 2\ntap " + detail + "nextBtn#nextDrag\nwait 2\ntap " + detail + "frontBtn#frontDrag\nwait 2\n"
				+ "show " + detail + "equipmentPanel/armorPanel\nshow " + detail + "armorAttachedButton");
			// From the hero to a Luke in chain mail, to a Luke with none, and back.
			Assert.Contains("name \"チェインメイル\"", shown);
			// No armour node marked @1 appears in the dump.
			Assert.DoesNotContain("armor@1", shown);
			// The effect button is active; a hidden one would dump as "no active object".
			Assert.DoesNotContain("no active object at " + detail + "armorAttachedButton", shown);
		}

		[Fact]
		public void UnitTrainingCostsWhatTheScreenShows()
		{
			string materials = Core + "materialSelect/";
			// Base row 0 is picked and its disabled button dumped. Rows 2 and 3 are chosen as
			// material, then the training is confirmed and its result dumped.
			string shown = Session.Play(Units + "tap " + Core + "unitView/grid/enhanceBtn\nwait 2\ntap " + Core + "unitEnhanceBaseSelect/scrollView/grid/playerNpcCharacter_0#ItemOnClicked\nwait 2\n"
				+ "show " + Core + "unitEnhance/enhanceBtn\ntap " + Core + "unitEnhance/UnitMaterialFrame1#FrameOnClicked\nwait 2\n"
				+ "tap " + materials + "scrollView/grid/playerNpcCharacter_2#ItemOnClicked\ntap " + materials + "scrollView/grid/playerNpcCharacter_3#ItemOnClicked\nwait 1\n"
				+ "tap " + materials + "footPanel/decideBtn\nwait 2\nshow " + Core + "unitEnhance\ntap " + Core + "unitEnhance/enhanceBtn#ClickedEnhanceBtn\nwait 1\n"
				+ "tap " + Core + "composeConfirm#OnBtnConfirmClicked\nwait 3\nshow " + Core + "unitEnhanceResult");
			// With no material chosen the button is off; two materials cost 200 each and 500 per base level.
			Assert.Contains("enhanceBtn sprite=commonBtnsmall_left_disabled", shown);
			Assert.Contains("getExp \"500\"", shown);
			// 2 × 200 + 1,500 = 1,900, and the server's money goes from 5,000 to 3,100.
			Assert.Contains("needCoin \"1,900\"", shown);
			Assert.Contains("unitLvAfter \"[00ffe4]5[-]\"", shown);
			Assert.Equal(3100, Session.Server.player.money);
			// Unit 11 ends at the same level 5 as the preview.
			Assert.Equal(5, Session.Server.player_npc_character.Single(u => u.id == 11)._lv);
			Assert.Contains("stonetext \"4\"", shown);
		}

		[Fact]
		public void EquipmentChangePutsAWeaponWithItsEffectAndAnArmourOnAUnit()
		{
			string row = Core + "unitEquipmentChangeList/mGrid/playerNpcCharacter_1/";
			// One change: confirm, wait, dump the result popup and close it. It is used for both
			// the weapon and the armour.
			string change = "wait 2\ntap " + Core + "equipmentSelectConfirm/changeButton\nwait 3\nshow " + Core + "resultPopUp\ntap " + Core + "resultPopUp#OkButtonOnClicked\nwait 2\n";
			// Row 1's weapon slot takes equipment_1, then its armour slot takes equipment_2.
			string shown = Session.Play(Units + "tap " + Core + "unitView/grid/equChangeBtn\nwait 2\ntap " + row + "weapon#OnWeaponClick\nwait 2\n"
				+ "tap " + Core + "weaponSelect/scrollView/grid/equipment_1#ItemOnClicked\n" + change
				+ "tap " + row + "armor#OnArmorClick\nwait 2\ntap " + Core + "armorSelect/scrollView/grid/equipment_2#ItemOnClicked\n" + change);
			Assert.Contains("effectDepict \"攻撃時にまれに毒を与える\"", shown);
			Assert.Contains("afterValue \"[00ff00]+20[-]\"", shown);
			Assert.Contains("afterValue \"[00ff00]+10[-]\"", shown);
			// Row 1 is unit 57, which now holds weapon 23 and armour 33.
			Assert.Equal(23, Session.Server.player_npc_character.Single(u => u.id == 57).player_weapon_id);
			Assert.Equal(33, Session.Server.player_npc_character.Single(u => u.id == 57).player_armor_id);
		}

		[Fact]
		public void WeaponWithoutAnEffectShowsTheChangesResult()
		{
			// The same weapon change as above, but the prepare callback clears weapon 23's
			// attached effects first, and the popup must still list the +20.
			string shown = Session.Play(Units + "tap " + Core + "unitView/grid/equChangeBtn\nwait 2\ntap " + Core + "unitEquipmentChangeList/mGrid/playerNpcCharacter_1/weapon#OnWeaponClick\nwait 2\n"
				+ "tap " + Core + "weaponSelect/scrollView/grid/equipment_1#ItemOnClicked\nwait 2\ntap " + Core + "equipmentSelectConfirm/changeButton\nwait 3\nshow " + Core + "resultPopUp",
				prepare: () => Session.Server.player_weapon.Single(w => w.id == 23).attached_effect.Clear());
			Assert.Contains("afterValue \"[00ff00]+20[-]\"", shown);
		}

		[Fact]
		public void SellingUnitsPaysTheirPriceAndLeavesThePartysUnit()
		{
			string list = Core + "unitSellList/";
			// Rows 0, 2 and 3 are tapped; row 0's tap is not taken, so two units go to the
			// confirm.
			string shown = Session.Play(Units + "tap " + Core + "unitView/grid/leaveBtn\nwait 2\n"
				+ "tap " + list + "scrollView/grid/playerNpcCharacter_0#ItemOnClicked\ntap " + list + "scrollView/grid/playerNpcCharacter_2#ItemOnClicked\n"
				+ "tap " + list + "scrollView/grid/playerNpcCharacter_3#ItemOnClicked\nwait 1\nshow " + list + "footPanel\ntap " + list + "footPanel/decideBtn\nwait 1\n"
				+ "tap " + Core + "sellConfirm#OnBtnConfirmClicked\nwait 2\nshow " + Core + "popup");
			// The party's unit (row 0) is not taken.
			Assert.Contains("SelectedValue \"2/10\"", shown);
			Assert.Contains("CoinValue \"120\"", shown);
			// 120 money is paid, so 5,000 becomes 5,120, and units 11, 18 and 57 remain.
			Assert.Contains("popupMessage \"120コルとメダル4枚を獲得しました\"", shown);
			Assert.Equal(5120, Session.Server.player.money);
			Assert.Equal(new[] { 11, 18, 57 }, Session.Server.player_npc_character.Select(u => u.id).OrderBy(i => i));
		}

		[Fact]
		public void SellListKeepsItsSelectionThroughASort()
		{
			string grid = Core + "unitSellList/scrollView/grid/";
			// Row 2 is chosen before the INT sort; afterwards the icons of rows 2 and 4 are
			// dumped.
			string shown = Session.Play(Units + "tap " + Core + "unitView/grid/leaveBtn\nwait 2\ntap " + grid + "playerNpcCharacter_2#ItemOnClicked\nwait 1\n"
				+ "tap " + Core + "unitSellList/sortPanel/sortBtn\nwait 1\ntap " + Core + "equipmentSort#EquipmentSort_OnBtnIntClicked\nwait 1\n"
				+ "show " + grid + "playerNpcCharacter_2/selectedIcon\nshow " + grid + "playerNpcCharacter_4/selectedIcon");
			// By INT the chosen level 1 Luke moves from the third row to the fifth.
			Assert.Contains("no active object at " + grid + "playerNpcCharacter_2/selectedIcon", shown);
			// The selection moved with the unit to row 4.
			Assert.DoesNotContain("no active object at " + grid + "playerNpcCharacter_4/selectedIcon", shown);
		}

		[Fact]
		public void ProfileCommentRefusesAForbiddenWordAndKeepsAnother()
		{
			// The trailing space separates the field path from the typed text.
			string profile = Core + "UnitCategoryChange/comment ";
			// Leaving after the forbidden word brings an error popup. After OK, an allowed comment
			// is typed and the screen left again.
			string shown = Session.Play(Session.Home + "wait 2\ntap " + Core + "mypageView#OnSettingBtnClick\nwait 2\ntap " + Core + "menuTop/Scroll View/Grid/profileBtn\nwait 2\n"
				+ "type " + profile + "ばかもの\nwait 1\ntap UIContainer/header#OnReturnButtonClicked\nwait 2\nshow " + Core + "popup\ntap " + Core + "popup#OnBtnOKClicked\nwait 1\n"
				+ "type " + profile + "今日も冒険\nwait 1\ntap UIContainer/header#OnReturnButtonClicked\nwait 2");
			Assert.Contains("popupTitle \"エラー\"", shown);
			// Only the second comment is stored.
			Assert.Equal("今日も冒険", Session.Server.player.display_comment);
		}

		[Fact]
		public void EquipmentListFiltersArmourAndItsDetailShowsItsEffectAndWearer()
		{
			string list = Core + "equipmentList/";
			// The list is dumped before and after the armour filter, so both a rapier and a chain
			// mail image appear. Row 0 under the filter opens its detail.
			string shown = Session.Play(Inventory + "tap " + Core + "inventryView/srGrid/equipmentBtn\nwait 2\ntap " + Core + "equipmentTop/mGrid/equipmentListBtn\nwait 2\n"
				+ "show " + list + "scrollView\ntap " + list + "btnArmorFilter\nwait 2\nshow " + list + "scrollView\ntap " + list + "scrollView/grid/equipment_0#ItemOnClicked\nwait 2\nshow " + Core + "equipmentDetail");
			Assert.Contains("itemImage sprite=weapon_rapier01", shown);
			Assert.Contains("itemImage sprite=armor_chain01", shown);
			Assert.Contains("lblEquipmentName \"チェインメイル\"", shown);
			Assert.Contains("effectDepict \"力がわずかに上がる\"", shown);
			// The wearer's thumbnail must come after the equipmentHoder node. Without that node,
			// IndexOf gives -1 and Substring throws.
			Assert.Contains("itemImage sprite=luke_thum", shown.Substring(shown.IndexOf("equipmentHoder")));
		}

		[Fact]
		public void FavouriteWeaponIsMarkedAndCannotBeSold()
		{
			// Row 1 is made a favourite in its detail, and two returns lead back to the equipment
			// top. The sell list then refuses that row.
			string shown = Session.Play(Inventory + "tap " + Core + "inventryView/srGrid/equipmentBtn\nwait 2\ntap " + Core + "equipmentTop/mGrid/equipmentListBtn\nwait 2\n"
				+ "tap " + Core + "equipmentList/scrollView/grid/equipment_1#ItemOnClicked\nwait 2\ntap " + Core + "equipmentDetail#FavoriteBtnClicked\nwait 2\nshow " + Core + "equipmentDetail/favoriteBtn\n"
				+ "tap UIContainer/header#OnReturnButtonClicked\nwait 2\ntap UIContainer/header#OnReturnButtonClicked\nwait 2\ntap " + Core + "equipmentTop/mGrid/equipmentSellBtn\nwait 2\n"
				+ "tap " + Core + "equipmentSellList/scrollView/grid/equipment_1#ItemOnClicked\nwait 1\nshow " + Core + "equipmentSellList/footPanel");
			Assert.Contains("favoriteBtn sprite=addFavoriteBtn_Detail_active", shown);
			// A favourite is not for sale.
			Assert.Contains("SelectedValue \"0/10\"", shown);
			// Row 1 is weapon 22.
			Assert.True(Session.Server.player_weapon.Single(w => w.id == 22).is_favorite);
		}

		[Fact]
		public void SellingWeaponsPaysTheirPriceAndLeavesTheWornOne()
		{
			string list = Core + "equipmentSellList/";
			// Rows 0, 1 and 2 are tapped; row 0 is not taken, so two weapons sell for 400 and
			// 5,000 becomes 5,400.
			string shown = Session.Play(Inventory + "tap " + Core + "inventryView/srGrid/equipmentBtn\nwait 2\ntap " + Core + "equipmentTop/mGrid/equipmentSellBtn\nwait 2\n"
				+ "tap " + list + "scrollView/grid/equipment_0#ItemOnClicked\ntap " + list + "scrollView/grid/equipment_1#ItemOnClicked\ntap " + list + "scrollView/grid/equipment_2#ItemOnClicked\nwait 1\n"
				+ "show " + list + "footPanel\ntap " + list + "footPanel/decideBtn\nwait 1\ntap " + Core + "sellConfirm#OnBtnConfirmClicked\nwait 2\nshow " + Core + "popup");
			// The hero's weapon (row 0) is not taken.
			Assert.Contains("SelectedValue \"2/10\"", shown);
			Assert.Contains("popupMessage \"400コルを獲得しました\"", shown);
			Assert.Equal(5400, Session.Server.player.money);
			// Only weapon 21 is left.
			Assert.Equal(new[] { 21 }, Session.Server.player_weapon.Select(w => w.id));
		}

		[Fact]
		public void ForgingRaisesLevelAndStatsUntilTheMaterialsRunShort()
		{
			string enhance = Core + "equipmentEnhance";
			// One forge: tap enhance, wait, close the result with next.
			string forge = "tap " + enhance + "/btnEnhance#OnBtnEnhanceClicked\nwait 3\ntap " + Core + "EquipmentImprovedResult#ClickedNext\nwait 2\n";
			// Row 0's screen is dumped before the first forge and after the second, and then a
			// third forge is tried.
			string shown = Session.Play(Inventory + "tap " + Core + "inventryView/srGrid/equipmentEnhanceBtn\nwait 2\ntap " + Core + "equipmentList/scrollView/grid/equipment_0#ItemOnClicked\nwait 2\n"
				+ "show " + enhance + "\n" + forge + forge + "show " + enhance + "\n" + forge);
			// Level 2 to 3 costs 200 and 4 ore, 3 to 4 costs 300 and 5; 4 to 5 wants 6 of the 1 left.
			Assert.Contains("txtNeedCoin \"200\"", shown);
			Assert.Contains("txtSTR \"[00ffe4]40[-]\"", shown);
			// The second dump asks 400 for the next level, but too little ore is left, so the
			// enhance button is no longer active.
			Assert.Contains("txtNeedCoin \"400\"", shown);
			Assert.Contains("no active object at " + enhance + "/btnEnhance", shown);
			Assert.Equal(4, Session.Server.player_weapon.Single(w => w.id == 21).level);
			Assert.Equal(50, Session.Server.player_weapon.Single(w => w.id == 21)._str);
			// 200 + 300 take the money from 5,000 to 4,500. The ore was 4 + 5 + 1 = 10, with 1
			// left.
			Assert.Equal(4500, Session.Server.player.money);
			Assert.Equal(1, Session.Server.player_material.Single(m => m.m_material_id == 1).amount);
		}

		[Fact]
		public void CookingMakesDishesAsFarAsTheIngredientsGo()
		{
			string produce = Core + "cuisineProduce/";
			// List item 1's dish is made twice and the count still possible is dumped. Four more
			// taps follow, then the held count is dumped and the screen left.
			string shown = Session.Play(Inventory + "tap " + Core + "inventryView/srGrid/cookingBtn\nwait 2\ntap " + Core + "cookingList/mGrid/listItem1#ClickedCuisineCell\nwait 2\n"
				+ "tap " + produce + "dishBtn\ntap " + produce + "dishBtn\nwait 1\nshow " + produce + "canPrduceCount\n" + string.Concat(Enumerable.Repeat("tap " + produce + "dishBtn\n", 4))
				+ "wait 1\nshow " + produce + "itemCount\ntap UIContainer/header#OnReturnButtonClicked\nwait 3\nshow " + Core + "cookingList");
			// Ten wheat make five loaves: the sixth tap is refused.
			Assert.Contains("canPrduceCount \"作成可能数：3\"", shown);
			// After two loaves, 3 more are possible. Five made in all raise the held count from 3
			// to 8 and use up ingredient 1.
			Assert.Contains("itemCount \"8\"", shown);
			Assert.Equal(8, Session.Server.player_dish.Single(d => d.m_dish_id == 1).amount);
			Assert.DoesNotContain(Session.Server.player_ingredient, i => i.m_ingredient_id == 1);
			// 5,000 less 4,750 is 250 for five loaves, 50 each.
			Assert.Equal(4750, Session.Server.player.money);
		}

		[Fact]
		public void ExpandingBagsCostsCoinsUntilTheyRunOut()
		{
			string top = Core + "inventryExtensionTop/";
			string detail = Core + "extensionlDetail(Clone)/";
			// One expansion: confirm in the detail, wait, close the result.
			string expand = "wait 2\ntap " + detail + "btnOK\nwait 2\ntap " + Core + "extensionResultPop(Clone)/btnOK\nwait 1\n";
			// The item and material bags are expanded, then the unit bag's detail is opened and
			// dumped with no coins left.
			string shown = Session.Play(Session.Home + "wait 2\ntap UIContainer/footer#OnShopClicked\nwait 2\ntap " + Core + "shopView/extensionBtn\nwait 2\n"
				+ "tap " + top + "itemExtensionBtn\nwait 2\nshow " + detail + "bgSelectdItem\n" + expand + "tap " + top + "materialExtensionBtn\n" + expand
				+ "tap " + top + "unitExtensionBtn\nwait 2\nshow " + Core + "extensionlDetail(Clone)");
			Assert.Contains("txtAfterCount \"55\"", shown);
			// Each expansion needs 5 coins and raises a bag to 55, so two of them spend all 10
			// coins.
			Assert.Contains("txtlNeedCount \"5\"", shown);
			// With no coins left the unit bag offers the coin shop instead.
			Assert.Contains("btnPurchase", shown);
			Assert.Contains("txtOwnCount \"0\"", shown);
			Assert.Equal(0, Session.Server.player.coin);
			// Two bags now hold 55; the others keep 50 and 9.
			Assert.Equal(new[] { 50, 9, 55, 55 }, Session.Server.player_inventory.Select(b => b._total_amount));
		}

		[Fact]
		public void PartyTakesAUnitAndTheHomePageShowsIt()
		{
			// Path to the first party's member slots.
			string party = Core + "PartyCompile/grid/scrollView/party0/PartyMemberContainer/";
			// Left by the header's return with no unit changed, then opened again.
			string shown = Session.Play(Units + "tap " + Core + "unitView/grid/formationBtn\nwait 3\ntap UIContainer/header#OnReturnButtonClicked\nwait 3\n"
				+ "show " + Core + "unitView/grid/formationBtn/titleLabel\ntap " + Core + "unitView/grid/formationBtn\nwait 3\ntap " + party + "PartyMember2\nwait 2\n"
				+ "tap " + Core + "unitSelectList/scrollView/grid/playerNpcCharacter_2#ItemOnClicked\nwait 2\nshow " + Core + "PartyCompile/costLabel\n"
				+ "tap UIContainer/header#OnReturnButtonClicked\nwait 3\ntap UIContainer/footer#OnMypageClicked\nwait 3\nshow " + Core + "mypageView/item_1");
			// The first dump is the formation button's title, after a return with nothing changed.
			Assert.StartsWith("titleLabel \"パーティ編成\"", shown);
			// Slot 2 takes row 2, and the cost reads 36 of 100.
			Assert.Contains("costLabel \"36/100\"", shown);
			Assert.Contains("headBg sprite=fireBg", shown);
			// The server records character 13 at position 2 with type 2.
			Assert.Contains(Session.Server.player_party_detail, d => d.character_id == 13 && d.position == 2 && d.type == 2);
		}

		[Fact]
		public void MakingSwordsUsesOreUntilTheBagIsFull()
		{
			string select = Core + "EquipmentGenerateMaterialSelect";
			// One make: produce, wait, two taps on the result's OK, wait.
			string make = "tap " + select + "/btnProduce#OnBtnProduceClicked\nwait 3\ntap " + Core + "resultView#OnOKButtonClicked\ntap " + Core + "resultView#OnOKButtonClicked\nwait 1\n";
			// The recipe's material page is dumped, two swords are made, and the page is dumped
			// again. A third produce then hits the full bag, and BtnB leads to the bag expansion
			// screen.
			string shown = Session.Play(Inventory + "tap " + Core + "inventryView/srGrid/equipmentProduceBtn\nwait 2\ntap " + Core + "equipmentDevelopment/grid/equipmentDevelopmentItem(Clone)\nwait 2\n"
				+ "tap " + Core + "equipmentGenerateList/grid/equipmentProduceItem_0\nwait 2\nshow " + select + "\n" + make + make + "show " + select + "\n"
				+ "tap " + select + "/btnProduce#OnBtnProduceClicked\nwait 2\nshow " + Core + "packageFull\ntap " + Core + "packageFull/BtnB\nwait 2\nshow " + Core + "inventryExtensionTop");
			Assert.Contains("canPrduceCount \"作成可能数：3\"", shown);
			// Two makes leave 4 ore and take money from 5,000 to 4,000, 500 a sword.
			Assert.Contains("txtOwnItemNum \"x4\"", shown);
			// The bag of nine is full: the storage-full popup's buttons are named after what they do.
			Assert.Contains("Title \"装備所持数オーバー\"", shown);
			Assert.Contains("BtnA sprite=\n    Label \"装備強化\"", shown);
			Assert.Contains("BtnB sprite=\n    Label \"枠拡張\"", shown);
			Assert.Contains("BtnC sprite=\n    Label \"装備売却\"", shown);
			Assert.Contains("equipmentExtensionBtn", shown);
			// Weapons, armour and accessories together fill the nine places.
			Assert.Equal(9, Session.Server.player_weapon.Count + Session.Server.player_armor.Count + Session.Server.player_accessory.Count);
			Assert.Equal(4000, Session.Server.player.money);
			Assert.Equal(4, Session.Server.player_material.Single(m => m.m_material_id == 1).amount);
		}

		[Fact]
		public void AMaterialsSourceStaysHiddenForAPlayerWhoHasClearedNoQuest()
		{
			string select = Core + "EquipmentGenerateMaterialSelect/eqGenerateMaterialGrid/eqGenerateMateriaItem0";
			// With no cleared quest groups, the first material's source row hides its quest.
			string shown = Session.Play(Inventory + "tap " + Core + "inventryView/srGrid/equipmentProduceBtn\nwait 2\ntap " + Core + "equipmentDevelopment/grid/equipmentDevelopmentItem(Clone)\nwait 2\n"
				+ "tap " + Core + "equipmentGenerateList/grid/equipmentProduceItem_0\nwait 2\ntap " + select + "#OnClicked\nwait 2\nshow " + Core + "getmaterialdetail/grid",
				prepare: () => Session.Server.player_quest_clear.current_cleared_quest_groups.Clear());
			// The ore drops in quest 1010101, which is not cleared yet.
			Assert.Contains("materialItemDetailListItem_0\n    desciption \"？？？？？\"", shown);
		}

		[Fact]
		public void QualityUpTurnsTheSwordIntoItsBetterQuality()
		{
			string up = Core + "equipmentQualityUp";
			// Row 0's disabled button is dumped, then a stone is chosen and the preview dumped.
			// Last, the coin button is used and confirmed.
			string shown = Session.Play(Inventory + "tap " + Core + "inventryView/srGrid/equipmentQualityUpBtn\nwait 2\ntap " + Core + "equipmentList/scrollView/grid/equipment_0#ItemOnClicked\nwait 2\n"
				+ "show " + up + "/btnNeedCoin\ntap " + up + "#ClickedSelectItem\nwait 2\ntap " + Core + "EquipmentQualityUpItemList(Clone)/grid/equipment_0#Clicked\nwait 2\nshow " + up + "/afterEquipment\n"
				+ "tap " + up + "/btnNeedCoin#OnBtnUseCommonItem\nwait 1\ntap " + Core + "popup#OnBtnConfirmClicked\nwait 3\nshow " + Core + "EquipmentImprovedResult");
			// With no stone chosen the button is off.
			Assert.Contains("btnNeedCoin sprite=commonBtnsmall_left_disabled", shown);
			Assert.Contains("txtSTROri \"[00ffe4]33[-]\"", shown);
			Assert.Contains("successLabel \"GRADE UP!!\"", shown);
			// Weapon 21 becomes master weapon 3 with 33 STR, as the preview showed; one stone is
			// left.
			Assert.Equal(3, Session.Server.player_weapon.Single(w => w.id == 21).m_weapon_id);
			Assert.Equal(33, Session.Server.player_weapon.Single(w => w.id == 21)._str);
			Assert.Equal(1, Session.Server.player_quality_up_item.Single().amount);
		}

		[Fact]
		public void OtherItemsListsKeysCharmsAndStones()
		{
			// The item top's other-items list is dumped whole.
			string shown = Session.Play(Inventory + "tap " + Core + "inventryView/srGrid/itemTop\nwait 2\ntap " + Core + "ItemTop/otherItemBtn\nwait 3\nshow " + Core + "otherItemList");
			Assert.Contains("txtName \"砦の鍵\"", shown);
			Assert.Contains("txtName \"幸運のお守り\"", shown);
			Assert.Contains("txtName \"研磨石\"", shown);
		}

		[Fact]
		public void ItemDeckTakesDishesForBattle()
		{
			string compose = Core + "itemCompose/";
			string detail = Core + "packageEquipedDetail/";
			// Dish 81 is chosen, the slider set halfway, and the count dumped. After confirming,
			// the deck's first package is dumped and the screen left.
			string shown = Session.Play(Inventory + "tap " + Core + "inventryView/srGrid/composeBtn\nwait 5\ntap " + compose + "gridInventory/dish_81#OnClicked\nwait 1\n"
				+ "slide " + detail + "slider#OnDragSlider 0.5\nwait 1\nshow " + detail + "txtSelectCount\ntap " + detail + "btnConfirm\nwait 3\nshow " + compose + "gridPackge/ipackage_0\n"
				+ "tap UIContainer/header#OnReturnButtonClicked\nwait 3");
			Assert.Contains("txtSelectCount \"2\"", shown);
			Assert.Contains("txtItemCount \"2\"", shown);
			Assert.Equal(2, Session.Server.player_battle_item.Single(i => i.m_item_id == 1).amount);
			// Two go into the deck and one dish stays: 2 + 1 = 3.
			Assert.Equal(1, Session.Server.player_dish.Single().amount);
		}

		[Fact]
		public void WeaponTrainingUsesWeaponsForTheHerosMastery()
		{
			string materials = Core + "materialSelect/";
			// The hero is the base, and its button is dumped before any material. Equipment rows 1
			// and 2 are then chosen and the training confirmed.
			string shown = Session.Play(Units + "tap " + Core + "unitView/grid/composeBtn\nwait 2\ntap " + Core + "unitComposeBaseSelect/scrollView/grid/playerCharacter#ItemOnClicked\nwait 2\n"
				+ "show " + Core + "unitCompose/enhanceBtn\ntap " + Core + "unitCompose/UnitMaterialFrame1#FrameOnClicked\nwait 2\n"
				+ "tap " + materials + "scrollView/grid/equipment_1#ItemOnClicked\ntap " + materials + "scrollView/grid/equipment_2#ItemOnClicked\nwait 1\ntap " + materials + "footPanel/decideBtn\nwait 2\n"
				+ "show " + Core + "unitCompose\ntap " + Core + "unitCompose/enhanceBtn#ClickedEnhanceBtn\nwait 1\ntap " + Core + "composeConfirm#OnBtnConfirmClicked\nwait 3");
			// With no weapon chosen the button is off; two weapons cost 3000 for the mastery's level and 100 and 200 for their rarities.
			Assert.Contains("enhanceBtn sprite=commonBtnsmall_left_disabled", shown);
			Assert.Contains("getExp \"30\"", shown);
			// 3,000 + 100 + 200 = 3,300 takes money from 5,000 to 1,700; both weapons are used up
			// and weapon 21 remains.
			Assert.Contains("needCoin \"3,300\"", shown);
			Assert.Equal(1700, Session.Server.player.money);
			Assert.Equal(30, Session.Server.player_character_proficiency.Single(m => m.m_weapon_category_id == 1).proficiency);
			Assert.Equal(new[] { 21 }, Session.Server.player_weapon.Select(w => w.id));
		}

		[Fact]
		public void SellingMaterialsPaysForTheCountOnTheSlider()
		{
			string detail = Core + "materialSellDetail/";
			// material_1's sell detail opens; the slider at half picks the count, then the sale is
			// confirmed.
			string shown = Session.Play(Inventory + "tap " + Core + "inventryView/srGrid/equipmentBtn\nwait 2\ntap " + Core + "equipmentTop/mGrid/materialSellBtn\nwait 2\n"
				+ "tap " + Core + "materialSellList/mGrid/material_1#OnClicked\nwait 2\nslide " + detail + "bgCountSelect/countSelect 0.5\nwait 1\nshow " + detail + "bgCountSelect\n"
				+ "tap " + detail + "btnSell\nwait 1\nshow " + Core + "sellConfirm\ntap " + Core + "sellConfirm#OnBtnConfirmClicked\nwait 2\nshow " + Core + "popup");
			// Six fangs in six steps: halfway is three.
			Assert.Contains("txtSelectedCount \"3\"", shown);
			Assert.Contains("confirmMsg \"狼の牙を3個売却しますか？\"", shown);
			// Three sell for 90, 30 each: money 5,090, and three of material 2 are left.
			Assert.Contains("popupMessage \"90コルを獲得しました\"", shown);
			Assert.Equal(5090, Session.Server.player.money);
			Assert.Equal(3, Session.Server.player_material.Single(m => m.m_material_id == 2).amount);
		}

		[Fact]
		public void SellingDishesAndIngredientsFromTheirTabs()
		{
			string list = Core + "itemList/";
			// {0} is the detail screen's name and {1} the slider position; string.Format fills
			// every place they appear.
			string sell = "tap " + list + "mGrid/itemComposeSingle0#OnClicked\nwait 2\nslide " + Core + "{0}/bgCountSelect/countSelect {1}\nwait 1\ntap " + Core + "{0}/btnSell\nwait 1\n"
				+ "tap " + Core + "sellConfirm#OnBtnConfirmClicked\nwait 2\nshow " + Core + "popup\ntap " + Core + "popup#OnBtnOKClicked\nwait 2\n";
			// Dishes at half the slider bring 40, then ingredients at the full slider bring 100.
			string shown = Session.Play(Inventory + "tap " + Core + "inventryView/srGrid/itemTop\nwait 2\ntap " + Core + "ItemTop/sellBtn\nwait 3\n"
				+ "tap " + list + "btnItemFilter#OnbtnItemFilterClicked\nwait 2\n" + string.Format(sell, "dishSellDetail", "0.5")
				+ "tap " + list + "btnMaterialFilter#OnbtnMaterialFilterClicked\nwait 2\n" + string.Format(sell, "ingredientSellDetail", "1"));
			Assert.Contains("popupMessage \"40コルを獲得しました\"", shown);
			Assert.Contains("popupMessage \"100コルを獲得しました\"", shown);
			// 5,000 + 40 + 100 = 5,140; one dish is left, and ingredient 1 is sold out.
			Assert.Equal(5140, Session.Server.player.money);
			Assert.Equal(1, Session.Server.player_dish.Single().amount);
			Assert.DoesNotContain(Session.Server.player_ingredient, i => i.m_ingredient_id == 1);
		}

		[Fact]
		public void AwakeningTurnsAUnitAtItsHighestLevelIntoItsAwakenedCharacter()
		{
			string bases = Core + "unitLimitBreakBaseSelect/scrollView/grid/";
			// Row 3 is a level 1 unit: its button is dumped and tapped twice to no effect. After a
			// return, row 1 is picked, its screen dumped and awakened, and the result dumped.
			string shown = Session.Play(Units + "tap " + Core + "unitView/grid/limitBreakBtn\nwait 2\ntap " + bases + "playerNpcCharacter_3#ItemOnClicked\nwait 2\n"
				+ "show " + Core + "unitLimitBreak/enhanceBtn\ntap " + Core + "unitLimitBreak/enhanceBtn\ntap " + Core + "unitLimitBreak/enhanceBtn#ClickedEnhanceBtn\nwait 4\n"
				+ "tap UIContainer/header#OnReturnButtonClicked\nwait 2\ntap " + bases + "playerNpcCharacter_1#ItemOnClicked\nwait 2\n"
				+ "show " + Core + "unitLimitBreak\ntap " + Core + "unitLimitBreak/enhanceBtn#ClickedEnhanceBtn\nwait 4\nshow " + Core + "awakeResult");
			// A level 1 unit cannot awaken yet: its disabled button takes no tap.
			Assert.Contains("enhanceBtn sprite=commonBtnsmall_left_disabled", shown);
			// One "not taken" line for each refused tap, the two in a row.
			Assert.Contains("not taken: " + Core + "unitLimitBreak/enhanceBtn\nnot taken: " + Core + "unitLimitBreak/enhanceBtn\n", shown);
			Assert.Contains("label_lv \"1/15\"", shown);
			Assert.Contains("labelCostGold \"3,000\"", shown);
			Assert.Contains("leaderSkillName \"剣士の誓い\"", shown);
			Assert.Contains("characterName \"蒼剣の剣士ルーク\"", shown);
			// Unit 57 becomes master character 51 with one awakening, and unit 13 is gone. The
			// money falls from 5,000 to 2,000 by the 3,000 shown.
			Assert.Equal(51, Session.Server.player_npc_character.Single(u => u.id == 57).m_npc_character_id);
			Assert.Equal(1, Session.Server.player_npc_character.Single(u => u.id == 57).awaked_num);
			Assert.DoesNotContain(Session.Server.player_npc_character, u => u.id == 13);
			Assert.Equal(2000, Session.Server.player.money);
		}
	}
}
