using System.Linq;
using System.Text.RegularExpressions;
using Game.Api.Model.PlayerSignIn;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// A quest battle from the home page, as the player plays it: quest 1 (a goblin, then a dire
	/// wolf and an ogre) with the party of the hero and a unit, and a guest as the helper.
	/// </summary>
	[Collection("player")]
	public class BattleJobTests
	{
		/// <summary>
		/// Home page, quest top, chapter, quest 1, the guest of that row and the party screen's start.
		/// </summary>
		internal static string Quest(int guest = 0)
		{
			return Session.Home + "wait 3\ntap UIContainer/coreContainer/mypageView/scrollGrid/questDragItem_0\nwait 3\n"
				+ "tap UIContainer/coreContainer/questPage/worldGrid/word_0/chapterGrid/map_101\nwait 3\n"
				+ "tap UIContainer/coreContainer/QuestCollectonView(Clone)/collectionView/grid/1010101\nwait 3\n"
				+ "tap UIContainer/coreContainer/guestSelect/QuestGuestSelectList/Grid/QuestGuestSelectItem" + guest + "\nwait 3\n"
				+ "tap UIContainer/coreContainer/QuestPartyItemSelect/Button\nwait 20\n";
		}

		/// <summary>
		/// One turn: the hero, the helper and the unit attack, in that order.
		/// </summary>
		internal const string Turn = "tap UI Root/UIContainer/battlePanel/playerPanel/player0\ntap UI Root/UIContainer/battlePanel/playerPanel/player5\n"
			+ "tap UI Root/UIContainer/battlePanel/playerPanel/player1\nwait 8\n";

		internal static string Turns(int count, string after = "")
		{
			return string.Concat(Enumerable.Repeat(Turn + after, count));
		}

		/// <summary>
		/// The turns, each one's 8 seconds watched: the show commands run after each wait of that many.
		/// </summary>
		static string Watched(string turns, string shown, string wait, int times)
		{
			return turns.Replace("wait 8\n", string.Concat(Enumerable.Repeat("wait " + wait + "\n" + shown, times)));
		}

		/// <summary>
		/// The battle played to its win (the quest end and the first result screen).
		/// </summary>
		internal static string Won(int guest = 0)
		{
			return Quest(guest) + Turns(10) + "wait 5\n";
		}

		/// <summary>
		/// The growth screen, the gains screen with the drops' panels, and the stage clear.
		/// </summary>
		const string Results = "tap UIContainer/coreContainer/questResult/nextBtn#ClickedNextButton\nwait 3\n"
			+ "tap UIContainer/coreContainer/questResult/nextBtn#ClickedNextButton\nwait 3\n"
			+ "tap UIContainer/coreContainer/questResultMain/nextBtn#ClickedNext\nwait 3\n"
			+ "show UIContainer/coreContainer/questResultMain\n"
			+ "tap UIContainer/coreContainer/questResultMain/questItemGetPanel(Clone)#clickHandle\nwait 3\n"
			+ "tap UIContainer/coreContainer/questResultMain/questItemGetPanel(Clone)#clickHandle\nwait 3\n"
			+ "tap UIContainer/coreContainer/questResultMain/nextBtn#ClickedNext\nwait 3\n"
			+ "tap UIContainer/coreContainer/stageClear#onNextBtnClick\nwait 5\n";

		/// <summary>
		/// The battle log's full list, opened as its panel's button does.
		/// </summary>
		internal const string Log = "tap UI Root/UIContainer/LogPanel#onClick\nshow UI Root/UIContainer/LogPanel\n";

		[Fact]
		public void BattleSetupPutsTheHeroTheUnitAndTheHelperInTheirSlots()
		{
			// Another helper is chosen first and given up by the header's return: the one chosen again joins.
			const string chosen = "tap UIContainer/coreContainer/guestSelect/QuestGuestSelectList/Grid/QuestGuestSelectItem0\n";
			string shown = Session.Play(Quest().Replace(chosen, "tap UIContainer/coreContainer/guestSelect/QuestGuestSelectList/Grid/QuestGuestSelectItem1\nwait 3\ntap UIContainer/header#OnReturnButtonClicked\nwait 3\n" + chosen)
				+ "show UI Root/UIContainer/battlePanel/playerPanel");

			int hero = shown.IndexOf("nameLabel \"アルト\"");
			int unit = shown.IndexOf("nameLabel \"ルーク\"");
			int helper = shown.IndexOf("nameLabel \"ミナ\"");
			Assert.True(shown.IndexOf("player0") < hero && hero < shown.IndexOf("player1") && shown.IndexOf("player1") < unit);
			Assert.True(unit < shown.IndexOf("player5") && shown.IndexOf("player5") < helper);
			Assert.Contains("attribute sprite=icon_element_2", shown);
		}

		[Fact]
		public void TheBattleStartsAfterTheNetworkCheckAndPaysTheQuestsStamina()
		{
			string shown = Session.Play(Quest() + "show UI Root/UIContainer/battleOrderBallPanel");

			Assert.Contains("battleOrderBall", shown);
			// The seed player's 20 AP less the quest's 3, paid once the battle scene has begun.
			Assert.Equal(17, Session.Server.player.hp);
		}

		[Fact]
		public void TheSecondWaveFollowsTheFirstAndItsEndEndsTheQuest()
		{
			string shown = Session.Play(Quest() + Turns(3) + Log + Turns(7) + "wait 5\nshow UIContainer/coreContainer/questResult/questName");

			// The log starts afresh in the next area: the wolf and the ogre, no more goblin.
			string log = shown.Substring(shown.IndexOf("BattleLogList"));
			Assert.Contains("lable \"ダイアウルフ", log);
			Assert.DoesNotContain("ゴブリン", log.Substring(0, log.IndexOf("battleLogLabel")));
			Assert.Contains("questName \"草原の入口\"", shown);
		}

		[Fact]
		public void AFriendsTurnPutsItsBallInTheFirstEmptySlotBesideTheMonsters()
		{
			string shown = Session.Play(Quest() + "tap UI Root/UIContainer/battlePanel/playerPanel/player0\nwait 0.5\nshow UI Root/UIContainer/battleOrderBallPanel");

			// The hero (fire) fills a ball with a red base; the goblin (water) has a blue one.
			Assert.Matches(new Regex("battleOrderBall(@\\d)? sprite=\n    empty\n    baseRed sprite=\n    characterPicture\n"), shown);
			Assert.Matches(new Regex("battleOrderBall(@\\d)? sprite=\n    empty\n    enemyBlue sprite=\n    characterPicture\n"), shown);
		}

		[Fact]
		public void AMonsterTappedAsTheTargetTakesTheNextAttack()
		{
			string shown = Session.Play(Quest() + Turns(3) + "tap UI Root/UIContainer/TargetButton/buttonArray1\n"
				+ "tap UI Root/UIContainer/battlePanel/playerPanel/player0\nwait 8\n" + Log);

			// Untargeted, the hero hits the wolf, the weakest; aimed, the ogre.
			string last = shown.Substring(shown.LastIndexOf("lable \"アルトの攻撃！\""));
			Assert.Matches(new Regex("^lable \"アルトの攻撃！\"\n\\s*log\\d+\n\\s*lable \"オーガに\\d+のダメージ\""), last);
		}

		[Fact]
		public void ElementsInChainMakeACombo()
		{
			string shown = Session.Play(Quest() + Watched(Turns(5), "show UI Root/UIContainer/battleDamageRate/label\nshow UI Root/UIContainer/battleComboValue\n", "0.1", 80));

			// Element 1 then 2 (then 3, then 1) chain. The monsters' places in the order are random,
			// but in the second area (wolf 1, ogre 2, the hero 1, the helper 2, the unit 1) each round
			// from the second has an attack of element 2 after one of 1: while it lasts, the combo's
			// count shows (no number for a chain of one) and the rate counts up to its 110%.
			Assert.Matches(new Regex("label \"110\"\nbattleComboValue sprite=\\S*\n  Label \"\\d*\""), shown);
		}

		[Fact]
		public void AutoAndQuickPlayTheBattleToItsWin()
		{
			// Quick is on from the start: the first tap turns it off, the second on again.
			string shown = Session.Play(Quest() + "tap UI Root/UIContainer/battleHeader/quickButton\nshow UI Root/UIContainer/battleHeader/quickButton\n"
				+ "tap UI Root/UIContainer/battleHeader/quickButton\nshow UI Root/UIContainer/battleHeader/quickButton\ntap UI Root/UIContainer/battleHeader/autoButton\nshow UI Root/UIContainer/battleHeader/autoButton\nwait 80\n"
				+ "show UIContainer/coreContainer/questResult/questName", prepare: () =>
				{
					// A rapier hero of the helper's avatar: each keeps its own skeleton to the growth screen.
					Session.Server.hero_character.m_avatar_type_id = 2;
					Session.Server.hero_character.m_weapon_category_id = 3;
				});

			Assert.Contains("quickButton sprite=fastforwardBtn\n", shown);
			Assert.Contains("quickButton sprite=fastforwardBtn_active", shown);
			Assert.Contains("autoButton sprite=autoBtn_active", shown);
			Assert.Contains("questName \"草原の入口\"", shown);
			Assert.DoesNotContain("Animation not found", Session.Log);
		}

		[Fact]
		public void TheBattleLogListsEachAttackAndItsDamage()
		{
			// The list opened once the turn has begun, and watched: the goblin may fall to the last
			// hit, and the next area clears the list.
			string shown = Session.Play(Quest() + Watched(Turn.Replace("wait 8", "tap UI Root/UIContainer/LogPanel#onClick\nwait 8"), "show UI Root/UIContainer/LogPanel/BattleLogList\n", "0.5", 16));

			Assert.Contains("log1\n", shown);
			Assert.Contains("lable \"アルトの攻撃！\"", shown);
			Assert.Contains("lable \"ミナの攻撃！\"", shown);
			Assert.Contains("lable \"ルークの攻撃！\"", shown);
			Assert.Matches(new Regex("lable \"アルトの攻撃！\"\n\\s*log\\d+\n\\s*lable \"ゴブリンに\\d+のダメージ\""), shown);
		}

		[Fact]
		public void TheWinSendsTheQuestEndWithTheDropsAndTheResultScreensLeadBackToTheQuestScreen()
		{
			string shown = Session.Play(Won() + Results + "show UIContainer/coreContainer\nshow UIContainer/header");

			Assert.Contains("getMoney \"+100\"", shown);
			Assert.Contains("getExp \"+10\"", shown);
			Assert.Contains("nameText \"鉄鉱石\"", shown);
			// The seed player has 5,000 gold, 10 iron ores and 10 wheat.
			Assert.Contains("lblGold \"5,100\"", shown);
			Assert.Equal(11, Session.Server.player_material.Find(m => m.m_material_id == 1).amount);
			Assert.Equal(11, Session.Server.player_ingredient.Find(i => i.m_ingredient_id == 1).amount);
			PlayerCurrentClearedQuestGroup group = Session.Server.player_quest_clear.current_cleared_quest_groups.Find(g => g.m_quest_group_id == 10101);
			Assert.True(group.last_m_quest_id == 1010102 && group.last_quest_is_new);
			// Back on the quest list, the quest after the cleared one is new.
			Assert.Matches(new Regex("QuestCollectonView\\(Clone\\)(.|\n)*Title \"森の入口\"\n\\s*Label sprite=02_Quest_New_tag"), shown);
		}

		[Fact]
		public void AHelperWhoIsNoFriendCanBeAskedFromTheResult()
		{
			string shown = Session.Play(Won(1) + Results + "show UIContainer/coreContainer/friendPopup\n"
				+ "tap UIContainer/coreContainer/friendPopup#OnClickedRequestButton\nwait 3\nshow UIContainer/coreContainer/popup");

			Assert.Contains("friendName \"セラ\"", shown);
			Assert.Contains("popupMessage \"フレンド申請を送りました\"", shown);
			Assert.Equal("sent", GameServer.State.others.Find(o => o.friend.player_id == "p0004").relation);
		}
	}
}
