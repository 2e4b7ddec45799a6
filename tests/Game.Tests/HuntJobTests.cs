using System.Collections.Generic;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The boss hunt, reached from its home page card: the open hunt's map and a stage played into
	/// its battle, and the results of a hunt that has ended.
	/// </summary>
	[Collection("player")]
	public class HuntJobTests
	{
		const string Core = "UIContainer/coreContainer/";
		const string Hunt = Session.Home + "tap " + Core + "mypageView/scrollGrid/questDragItem_14\nwait 4\n";
		const string Map = Core + "BossBattlePage/bossBattleNpcMap/mapGrid/BossBattleMap_1/bossBattleNPCArrayList";

		[Fact]
		public void TheHuntPageShowsTheBossTheStagesAndWhatUnlocksALockedOne()
		{
			string shown = Session.Play(Hunt + "show " + Core + "BossBattlePage\ntap " + Map + "2/npcBaseSprite#OnClickStage\nwait 1\nshow " + Core + "popup");
			Assert.Contains("eventOpenTimeLabel \"12/31 23:59\"", shown);
			Assert.Contains("rankLabel \"2\"", shown);
			Assert.Contains("bossNameLabel \"オーガ\"", shown);
			Assert.Contains("bossBattleNPCArrayList1", shown);
			Assert.DoesNotContain("bossBattleNPCArrayList3", shown);
			Assert.Contains("popupMessage \"森の入口をクリアすると挑戦できます。\"", shown);
		}

		[Fact]
		public void AStageStartsItsQuestsBattleWhoseWinCountsTheHuntedMonsters()
		{
			const string result = Core + "questResultMain/";
			string shown = Session.Play(Hunt + "tap " + Map + "0/npcBaseSprite#OnClickStage\nwait 4\nshow " + Core + "BossPartyItemSelect\n"
				+ "tap " + Core + "BossPartyItemSelect/battle\nwait 3\ntap " + Core + "guestSelect/QuestGuestSelectList/Grid/QuestGuestSelectItem0\nwait 3\n"
				+ "tap " + Core + "QuestPartyItemSelect/Button\nwait 20\nshow UI Root/Battle\n"
				// Won by the auto button; past the growth and gains screens the crusade result, its
				// points, the stage clear, and the hunt page again.
				+ "tap UI Root/UIContainer/battleHeader/autoButton\nwait 80\ntap " + Core + "questResult/nextBtn#ClickedNextButton\nwait 3\n"
				+ "tap " + result + "nextBtn#ClickedNext\nwait 3\ntap " + result + "nextBtn#ClickedNext\nwait 3\nshow " + result + "CrusadeResultPanel(Clone)\n"
				+ "tap " + result + "CrusadeResultPanel(Clone)#clickHandle\nwait 2\ntap " + Core + "popup/okBtn#OnBtnOKClicked\nwait 2\n"
				+ "tap " + result + "nextBtn#ClickedNext\nwait 3\ntap " + Core + "stageClear#onNextBtnClick\nwait 5\n"
				+ "tap " + Map + "0/npcBaseSprite#OnClickStage\nwait 4\nshow " + Core + "BossPartyItemSelect/girdparent");
			Assert.Contains("itemname \"草原の入口\"", shown);
			Assert.Contains("itemname \"ゴブリン\"", shown);
			Assert.Contains("enemyContainer_", shown);
			// The seed player's 20 AP less the 3 of the stage's quest, paid once the battle scene has begun.
			Assert.Equal(17, Session.Server.player.hp);
			// The stage's goblin felled: one of the three the hunt asks for.
			Assert.Contains("CrusadeResultItem(Clone)\n    nameText \"ゴブリン\"\n    numTxt_1 \"1\"\n    numTxt_2 \"3\"", shown);
			Assert.Contains("nowprogress \"[ff0060]1[-]/[ffffff]3[-]\"", shown);
		}

		[Fact]
		public void AnEndedHuntShowsItsResultAndTheEarlierOnesWithTheirHunters()
		{
			// The server's master data with the second hunt ended in 2020: no hunt is open.
			Dictionary<string, string> second = GameServer.Master.Row("m_hunter_quest_group", 2);
			string end = second["end_at"];
			second["end_at"] = "2020-06-30 23:59:59";
			string shown;
			try
			{
				string panel = Core + "HunterTopOutPanel(Clone)";
				shown = Session.Play(Hunt + "show " + panel + "\ntap " + panel + "/resultPrefab(Clone)#OnDetailClicked\nwait 3\nshow " + Core + "rankingPanel(Clone)");
			}
			finally
			{
				second["end_at"] = end;
			}
			Assert.Contains("name \"第2回 魔獣討伐戦\"\n    pt \"300\"\n    rank \"2\"", shown);
			Assert.Contains("name \"第1回 魔獣討伐戦\"\n    pt \"1,200\"\n    rank \"2\"", shown);
			Assert.Contains("playerName \"ミナ\"", shown);
			Assert.Contains("playerPt \"2,400\"", shown);
		}
	}
}
