using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The rest of the battle, as the player plays it: skills, effects, items, the menu, defeat and
	/// continue, the detail panel, the back key, the boss and reinforcements.
	/// </summary>
	[Collection("player")]
	public class SpecialQuestBattleJobTests
	{
		const string Core = "UIContainer/coreContainer/";
		const string Panel = "UI Root/UIContainer/battlePanel/playerPanel/";

		// The quest top's special quests, from the home page.
		const string Special = Session.Home + "wait 1\ntap UIContainer/footer#OnQuestClicked\nwait 2\ntap " + Core + "questView#ClickedSpecial\nwait 2\n";

		// The guest of the first row and the party screen's start.
		const string Start = "tap " + Core + "guestSelect/QuestGuestSelectList/Grid/QuestGuestSelectItem0\nwait 3\ntap " + Core + "QuestPartyItemSelect/Button\n";

		// The forest training: its AP refilled for a coin, then started; the battle (a boss that
		// breathes poison over the party) begins about five seconds later.
		const string Training = Special + "tap " + Core + "special/theGrid/0\nwait 2\ntap " + Core + "QuestSpecialSingleGroup(Clone)/theGrid/0\nwait 1\n"
			+ "tap " + Core + "QuestAPFailedDlg#onBtnPurchaseBtnClicked\nwait 2\ntap " + Core + "QuestSpecialSingleGroup(Clone)/theGrid/0\nwait 2\n" + Start;

		// The treasury's door, opened with two keys: a goblin, then reinforcements.
		const string Treasury = Special + "tap " + Core + "special/theGrid/1\nwait 2\ntap " + Core + "QuestSpecialSingleGroup(Clone)/theGrid/0\nwait 1\n"
			+ "tap " + Core + "QuestSpecialKeyNotEnoughPopup#ClickedConfirmButton\nwait 2\n" + Start + "wait 20\n";

		// The menu opened from the header, and its give up confirmed.
		const string GiveUp = "tap UI Root/UIContainer/battleHeader/menuButton\nwait 2\nshow UI Root/UIContainer/battleQuestMenu/battleTurnLabel\n"
			+ "tap UI Root/UIContainer/battleQuestMenu/menuButtons#ClickedQuit\nwait 1\ntap UI Root/UIContainer/battleQuestMenu/battleGiveUpPop/btnConfirm\nwait 10\n";

		[Fact]
		public void AnUpwardSwipeOnAFullGaugeUsesTheSwordSkill()
		{
			// Two turns of attacks fill the hero's gauge with the gems they drop.
			string shown = Session.Play(BattleJobTests.Quest() + BattleJobTests.Turns(2) + "wait 5\nshow " + Panel + "player0/swordSkillBar\n"
				+ "swipe " + Panel + "player0 up\nwait 10\nshow " + Panel + "player0/swordSkillBar\n" + BattleJobTests.Log);

			Assert.Contains("swordSkillBar value=1\n", shown);
			Assert.Matches(new Regex("lable \"アルトのソードストライク！\"\n\\s*log\\d+\n\\s*lable \"\\S+に\\d+のダメージ\""), shown);
			Assert.Matches(new Regex("swordSkillBar value=0(\\.\\d+)?\n"), shown);
		}

		[Fact]
		public void ADownwardSwipeOnAFullGaugeUsesTheUnitSkill()
		{
			// The poison's first damage fills Luke's gauge; his unit skill raises the party's strength.
			string shown = Session.Play(Training + "wait 20\n" + BattleJobTests.Turn + "wait 3\nswipe " + Panel + "player1 down\nwait 10\n"
				+ "show " + Panel + "player0\n" + BattleJobTests.Log);

			Assert.Contains("lable \"ルークの鼓舞発動！\"", shown);
			Assert.Matches(new Regex("lable \"アルトの力が\\d+上がった\""), shown);
			Assert.Contains("effectIcon@1 sprite=str_Up", shown);
		}

		[Fact]
		public void APoisonShowsItsIconAndHurtsAtTheEndOfEachTurn()
		{
			string shown = Session.Play(Training + "wait 20\n" + BattleJobTests.Turns(2) + "show " + Panel + "player0\n" + BattleJobTests.Log);

			Assert.Contains("effectIcon sprite=poisonIcon", shown);
			Assert.Contains("lable \"アルトは毒におかされた\"", shown);
			// A third of the hero's 580 HP, twice.
			Assert.Equal(2, Regex.Matches(shown, "lable \"アルトは毒で174のダメージを受けた\"").Count);
			Assert.Contains("hpLabel \"232/580\"", shown);
		}

		[Fact]
		public void TheBossIsAnnouncedBeforeItAppears()
		{
			string shown = Session.Play(Training + "wait 4\n" + string.Concat(Enumerable.Repeat("wait 0.25\nshow UI Root/UIContainer/bossApperance\n", 12))
				+ "wait 15\n" + BattleJobTests.Turn + BattleJobTests.Log);

			Assert.Contains("\nbossApperance\n", "\n" + shown);
			Assert.Matches(new Regex("lable \"森の主に\\d+のダメージ\""), shown);
		}

		[Fact]
		public void ReinforcementsComeWhenTheLastMonsterFalls()
		{
			string shown = Session.Play(Treasury + BattleJobTests.Turns(3) + BattleJobTests.Log);

			Assert.Matches(new Regex("lable \"ゴブリンは倒れた\"\n\\s*log\\d+\n\\s*lable \"敵の増援が現れた！\""), shown);
			Assert.Contains("lable \"敵の増援！（2体出現", shown);
		}

		[Fact]
		public void AnEmptyReinforcementWaveIsOverOnce()
		{
			// A wave with no monsters to send, due at the first turn's end, calls back true once.
			Session.Play(Treasury + BattleJobTests.Turns(1), prepare: () =>
			{
				GameServer.QuestBattleLayout treasury = GameServer.State.questBattles.Find(b => b.m_quest_id == 5);
				treasury.reinforce_monsters.Clear();
				treasury.reinforce_execute_remaining_monster_number = 1;
			});

			Assert.Single(Regex.Matches(Session.Log, "reinforce over   result ==  True"));
		}

		[Fact]
		public void ADishOfTheItemDeckHealsAndItsCountGoesDown()
		{
			// Two of the three breads go into the deck; the back key leaves the item mode, then one heals
			// the poisoned hero, and the battle is given up.
			string deck = Session.Home + "wait 2\ntap UIContainer/footer#OnInventryClicked\nwait 2\ntap " + Core + "inventryView/srGrid/composeBtn\nwait 5\n"
				+ "tap " + Core + "itemCompose/gridInventory/dish_81#OnClicked\nwait 1\nslide " + Core + "packageEquipedDetail/slider#OnDragSlider 0.5\nwait 1\n"
				+ "tap " + Core + "packageEquipedDetail/btnConfirm\nwait 3\ntap UIContainer/header#OnReturnButtonClicked\nwait 3\n";
			string shown = Session.Play(deck + Training.Substring(Session.Home.Length) + "wait 20\n" + BattleJobTests.Turn
				+ "tap UI Root/UIContainer/battlePanel/itemGrid/item_0#OnClickedItem\nwait 1\nshow UI Root/UIContainer/battlePanel/itemInfoPanel\nkey Escape\nwait 1\n"
				+ "show UI Root/UIContainer/battlePanel/itemInfoPanel\nshow UI Root/UIContainer/battleQuestMenu\n"
				+ "tap UI Root/UIContainer/battlePanel/itemGrid/item_0#OnClickedItem\nwait 1\ntap " + Panel + "player0\nwait 5\n"
				+ "show " + Panel + "player0/hpLabel\nshow UI Root/UIContainer/battlePanel/itemGrid\n" + BattleJobTests.Log + GiveUp);

			Assert.StartsWith("itemInfoPanel\n", shown);
			Assert.Contains("no active object at UI Root/UIContainer/battlePanel/itemInfoPanel\nno active object at UI Root/UIContainer/battleQuestMenu\n", shown);
			Assert.Contains("lable \"焼きたてパンを使った！\"", shown);
			Assert.Contains("lable \"アルトのHPが174回復した\"", shown);
			Assert.Contains("hpLabel \"580/580\"", shown);
			Assert.Contains("lblItemCount \"1\"", shown);
			Assert.Equal(1, Session.Server.player_battle_item.Single(i => i.m_item_id == 1).amount);
		}

		[Fact]
		public void TheMenuShowsTheTurnAndGivingUpLeadsBackToTheQuests()
		{
			// The training's boss outlives the first turn, as quest 1's goblin may not: a won area
			// begins the next at turn 1 again.
			string shown = Session.Play(Training + "wait 20\n" + BattleJobTests.Turn + GiveUp + "show UIContainer/coreContainer");

			Assert.Contains("battleTurnLabel \"TURN 2\"", shown);
			Assert.Contains("/api/quest/retire\" post request success", Session.Log);
			Assert.Matches(new Regex("QuestSpecialSingleGroup\\(Clone\\)(.|\n)*Title \"森の特訓\""), shown);
		}

		[Fact]
		public void AHeldUnitOrMonsterShowsItsDetail()
		{
			string shown = Session.Play(BattleJobTests.Quest() + "hold UI Root/Battle/11 1\nwait 1\nshow UI Root/UIContainer/battleCharacterDetail\n"
				+ "tap UI Root/UIContainer/battleCharacterDetail#CloseDetailView\nwait 1\nhold UI Root/Battle/enemyContainer_100001/100001 1\nwait 1\nshow UI Root/UIContainer/battleMonsterDetail");

			Assert.Contains("nameLabel \"ルーク\"", shown);
			Assert.Matches(new Regex("unitStr\n\\s*value \"70\""), shown);
			Assert.Matches(new Regex("unitSkill\n\\s*skill0\n\\s*name \"鼓舞\""), shown);
			Assert.Matches(new Regex("unitStr\n\\s*value \"60\"(.|\n)*nameLabel \"ゴブリン\""), shown);
		}

		[Fact]
		public void TheBackKeyOpensTheMenuAndClosesItAgain()
		{
			string shown = Session.Play(BattleJobTests.Quest() + "key Escape\nwait 1\nshow UI Root/UIContainer/battleQuestMenu/battleTurnLabel\nkey Escape\nwait 1\nshow UI Root/UIContainer/battleQuestMenu");

			Assert.Contains("battleTurnLabel \"TURN 1\"", shown);
			Assert.Contains("no active object at UI Root/UIContainer/battleQuestMenu", shown);
		}

		[Fact]
		public void AFallenPartyContinuesForACoin()
		{
			string shown = Session.Play(Training + "wait 20\n" + BattleJobTests.Turns(6) + "wait 5\nshow UI Root/UIContainer/battleQuestMenu/continuePanel\n"
				+ "tap UI Root/UIContainer/battleQuestMenu/continuePanel#ClickedContinue\nwait 10\nshow UI Root/UIContainer/battlePanel/playerPanel");

			Assert.Contains("requiredMoney \"1個\"", shown);
			Assert.Contains("hpLabel \"580/580\"", shown);
			Assert.Contains("hpLabel \"420/420\"", shown);
			// The seed player's 10 coins, less one for the AP and one to continue.
			Assert.Equal(8, Session.Server.player.coin);
		}
	}
}
