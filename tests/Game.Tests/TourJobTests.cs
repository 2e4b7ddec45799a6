using System.Linq;
using Game.Api.Model.PlayerSignIn;
using GameServer;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The guided tours after sign-up, each followed from the home page's pointer to its last page
	/// by the player's commands, on the seed player with that tour not yet played.
	/// </summary>
	[Collection("player")]
	public class TourJobTests
	{
		// The seed player's home page, its login bonus and notice closed.
		const string Opened = Session.Home + "wait 1\ntap UIContainer/coreContainer/loginCampaignPanel#clickHandle\nwait 1\ntap UIContainer/coreContainer/popup/okBtn#OnBtnOKClicked\nwait 2\n";

		const string Tour = "UIContainer/coreContainer/TutorialInventoy(Clone)";

		static string Next(int times)
		{
			return string.Concat(Enumerable.Repeat("tap " + Tour + "\nwait 1\n", times));
		}

		[Fact]
		public void UnitTourTrainsWithTheTutorialsUnitAndWeaponThenGoesHome()
		{
			const string tour = "UIContainer/coreContainer/TutorialUnit", tap = "tap " + tour + "/";
			string Next(int times)
			{
				return string.Concat(Enumerable.Repeat(tap + "TutorialBackground\nwait 3\n", times));
			}
			string shown = Session.Play(Opened + "show UIContainer/coreContainer/tutrialMyPage\ntap UIContainer/coreContainer/tutrialMyPage/tutorialUnitNormallBg#OnUnitClicked\nwait 3\nshow " + tour + "/SecondTutorialDlg/textLabel\n"
				// The explanation pages and their pictures, then the training: the unit top's button, the hero as base, the tutorial's unit as material.
				+ Next(1) + "show " + tour + "\n" + Next(4) + tap + "enhanceBtnClone\nwait 3\n" + Next(1) + tap + "enhanceBtnClone#ItemOnClicked\nwait 3\n" + Next(3)
				+ tap + "enhanceBtnClone#ClickedEnhanceBtn\nwait 3\n" + tap + "btnSellClone#OnBtnConfirmClicked\nwait 5\ntap UIContainer/coreContainer/unitEnhanceResult/continueBtn\nwait 3\n"
				+ "tap UIContainer/coreContainer/popup/okBtn#OnBtnOKClicked\nwait 3\n"
				// The weapon training: the unit top's compose button, the hero, the tutorial's weapon.
				+ Next(3) + tap + "UnitTopComposeBtnClone\nwait 3\n" + Next(1) + tap + "enhanceBtnClone#ItemOnClicked\nwait 3\n" + Next(2) + tap + "enhanceBtnClone#ClickedEnhanceBtn\nwait 3\n"
				+ tap + "btnSellClone#OnBtnConfirmClicked\nwait 5\ntap UIContainer/coreContainer/unitComposeResult/continueBtn\nwait 3\n"
				+ Next(1) + "show " + tour + "/SecondTutorialDlg/textLabel\n" + Next(1) + "show " + tour + "\nshow UIContainer/coreContainer/mypageView/txt_name",
				prepare: () => Session.Server.play_tutorials.unit_clear = false);
			Assert.Contains("tutrialMyPage\n  SecondTutorialDlg\n", shown);
			Assert.Contains("  tutorialUnitNormallBg\n    TutorialPointer\n", shown);
			Assert.Contains("textLabel \"" + Game.Language.LanguageJP.TutorialBattleStep_0790_Text + "\"\n", shown);
			Assert.Contains("TutorialUnit\n  CenterImg\n  CenterBackground\n", shown);
			Assert.Contains("textLabel \"" + Game.Language.LanguageJP.TutorialBattleStep_1250_Text + "\"\nno active object at " + tour + "\ntxt_name \"アルト\"", shown);
			// The training raised the hero a level, the weapon training its sword mastery; the tour is cleared.
			Assert.Equal(4, Session.Server.hero_character._lv);
			Assert.Equal(1, Session.Server.player_character_proficiency.Find(m => m.m_weapon_category_id == 1).use_num);
			Assert.True(Session.Server.play_tutorials.unit_clear);
		}

		[Fact]
		public void InventoryTourMakesForgesAndRaisesAWeaponThenReturnsHome()
		{
			string shown = Session.Play(Opened + "show UIContainer/coreContainer/tutrialMyPage\ntap UIContainer/coreContainer/tutrialMyPage/tutorialInventryNormallBg#OnInventryClicked\nwait 3\n"
				+ "show " + Tour + "/SecondTutorialDlg/textLabel\n"
				// making: the produce button, the tour's weapon, its materials' page and the produce button, the result's OK
				+ Next(3) + "tap " + Tour + "/equipmentProduceBtn(Clone)\nwait 3\n" + Next(1) + "tap " + Tour + "/equipmentProduceItem_Clone\nwait 3\n" + Next(4)
				+ "tap " + Tour + "/btnProduceClone#OnBtnProduceClicked\nwait 6\ntap UIContainer/coreContainer/resultView/produceButton#OnOKButtonClicked\nwait 2\n"
				// forging: back to the inventory, the enhance button, the made weapon, the enhance button, the result's next
				+ "tap " + Tour + "\nwait 3\n" + Next(1) + "tap " + Tour + "/equipmentEnhanceBtn(Clone)\nwait 3\n" + Next(1) + "tap " + Tour + "/equipment_0(Clone)#ItemOnClicked\nwait 3\n"
				+ Next(3) + "tap " + Tour + "/btnEnhance(Clone)#OnBtnEnhanceClicked\nwait 3\ntap UIContainer/coreContainer/EquipmentImprovedResult#ClickedNext\nwait 3\n"
				// quality up: back to the inventory, its button, the weapon, the coin button, the result's next; the last pages
				+ Next(2) + "tap " + Tour + "\nwait 3\n" + Next(1) + "tap " + Tour + "/equipmentQualityUpBtn(Clone)\nwait 3\n" + Next(1) + "tap " + Tour + "/equipment_0(Clone)#ItemOnClicked\nwait 3\n"
				+ Next(4) + "tap " + Tour + "/btnNeedCoin(Clone)\nwait 5\nshow UIContainer/coreContainer/EquipmentImprovedResult/successLabel\ntap UIContainer/coreContainer/EquipmentImprovedResult#ClickedNext\nwait 3\n"
				+ Next(2) + "show " + Tour + "/SecondTutorialDlg/textLabel\ntap " + Tour + "\nwait 3\nshow " + Tour + "\nshow UIContainer/footer/mypageActiveBg",
				prepare: () =>
				{
					// As after sign-up: the tutorial's hero (細剣, 3) with no weapon, and only a new player's materials and stone.
					Session.Server.play_tutorials.item_clear = false;
					Session.Server.hero_character.m_weapon_category_id = 3;
					Session.Server.hero_character.player_weapon_id = 0;
					Session.Server.player_weapon.Clear();
					Session.Server.player_material.Clear();
					Session.Server.player_quality_up_item.Clear();
					State.newPlayerItems.ForEach(item => UnitApi.Grant(item.list, item.master_id, item.amount));
				});
			// The home page points at the footer's inventory tab, whose copy opens the inventory as the tab does.
			Assert.StartsWith("tutrialMyPage\n  tutorialInventryNormallBg\n    TutorialPointer\ntextLabel \"アイテム画面では持ち物を確認できます。\"\n", shown);
			Assert.Contains("successLabel \"GRADE UP!!\"", shown);
			Assert.Contains("textLabel \"それでは、冒険を楽しんでください。\"\nno active object at " + Tour + "\nmypageActiveBg sprite=footer_MyPageIcon_Active", shown);
			Assert.True(Session.Server.play_tutorials.item_clear);
			// The weapon made (the 細剣 recipe's ブロンズレイピア, 4) is the one forged to level 2 and raised to its high quality (5).
			PlayerWeapon made = Assert.Single(Session.Server.player_weapon);
			Assert.Equal(2, made.level);
			Assert.Equal(5, made.m_weapon_id);
			Assert.Empty(Session.Server.player_material);
		}

		[Fact]
		public void QuestTourLeadsIntoTheFirstQuestThenTheStoryOpens()
		{
			const string tour = "UIContainer/coreContainer/TutorialQuest", tap = "tap " + tour + "/", list = "UIContainer/coreContainer/QuestCollectonView(Clone)/collectionView/grid/", result = "tap UIContainer/coreContainer/questResultMain/";
			string Next(int times)
			{
				return string.Concat(Enumerable.Repeat(tap + "TutorialBackground\nwait 2\n", times));
			}
			string page = "show " + tour + "/SecondTutorialDlg/textLabel\n";
			string shown = Session.Play(Opened + "tap UIContainer/coreContainer/tutrialMyPage/questDragItem_quest_Clone\nwait 3\n"
				// The quest top's pages and its first chapter, the list's page and quest 1010101, the helper, the party's pages and its start.
				+ Next(3) + "show " + tour + "/QuestChapterSelectItemClone/txtName\n" + tap + "QuestChapterSelectItemClone\nwait 3\n" + page + Next(1) + tap + "QuestSelectItemClone\nwait 3\n"
				+ page + Next(1) + "show " + tour + "/GestSelectItemClone/friendName\n" + tap + "GestSelectItemClone\nwait 3\n" + page + Next(2) + tap + "Button(Clone)\nwait 20\n"
				// The battle on auto to the win, the result screens, back on the quest list.
				+ "tap UI Root/UIContainer/battleHeader/autoButton\nwait 80\ntap UIContainer/coreContainer/questResult/nextBtn#ClickedNextButton\nwait 3\n" + result + "nextBtn#ClickedNext\nwait 3\n"
				+ "show UIContainer/coreContainer/questResultMain/questName\n" + result + "questItemGetPanel(Clone)#clickHandle\nwait 3\n" + result + "questItemGetPanel(Clone)#clickHandle\nwait 3\n" + result + "nextBtn#ClickedNext\nwait 3\n"
				+ "tap UIContainer/coreContainer/stageClear#onNextBtnClick\nwait 5\nshow " + list + "1010102/Label\n"
				// The quest top's chapter now takes a tap: the next story quest, its helper and party page.
				+ "tap UIContainer/header#OnReturnButtonClicked\nwait 3\ntap UIContainer/coreContainer/questView/worldGrid/word_0/chapterGrid/map_101\nwait 3\ntap " + list + "1010102\nwait 3\n"
				+ "tap UIContainer/coreContainer/guestSelect/QuestGuestSelectList/Grid/QuestGuestSelectItem0\nwait 3\nshow UIContainer/coreContainer/QuestPartyItemSelect/questDesc",
				prepare: () => Session.Server.play_tutorials.quest_clear = false);
			Assert.Contains("txtName \"第1章 旅立ち\"\ntextLabel \"" + Game.Language.LanguageJP.TutorialQuest_Q0040_Text + "\"\ntextLabel \"" + Game.Language.LanguageJP.TutorialQuest_Q0060_Text
				+ "\"\nfriendName \"ミナ\"\ntextLabel \"" + Game.Language.LanguageJP.TutorialQuest_Q0080_Text + "\"\n", shown);
			Assert.Contains("questName \"草原の入口\"\nLabel sprite=02_Quest_New_tag\nquestDesc \"森の入口\"", shown);
			Assert.True(Session.Server.play_tutorials.quest_clear);
		}
	}
}
