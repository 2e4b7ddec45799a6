/*
 * Each test builds a script of wait, tap, show and key commands from shared prefixes and plays it
 * with Session.Play from the title. It then checks the text of the shown UI trees, the session
 * log, and server state in Session.Server or GameServer.State. Bonus reaches the home page and
 * waits for the login bonus; Opened also closes that bonus and the gift notice; SpecialList
 * continues from Bonus to the special quest list. Some tests change the seed state in a prepare
 * callback before playing, or play a second time with again: true.
 */
using System.Linq;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The home page and quest jobs, each played from the title on the seed player.
	/// </summary>
	[Collection("player")]
	public class HomeJobTests
	{
		/// <summary>
		/// Path prefix shared by most tapped and shown objects; it ends in a slash so names can be
		/// appended directly.
		/// </summary>
		const string Core = "UIContainer/coreContainer/";

		// The home page in, and the login bonus on it, a second after the start.
		const string Bonus = Session.Home + "wait 1\n";

		// The start's login bonus and gift notice closed, as a player does first.
		const string Opened = Bonus + "tap " + Core + "loginCampaignPanel#clickHandle\nwait 1\ntap " + Core + "popup/okBtn#OnBtnOKClicked\nwait 1\n";

		/// <summary>
		/// From the home page, the footer's quest button and then the special tab, with time for
		/// each screen to open.
		/// </summary>
		const string SpecialList = Bonus + "tap UIContainer/footer#OnQuestClicked\nwait 2\ntap " + Core + "questView#ClickedSpecial\nwait 2\n";

		[Fact]
		public void HomePageTurnsItsCardsAndShowsItsPartyAgainOnReturn()
		{
			// The six-second wait lets the card carousel turn to its second dot; the unit page and
			// back again then rebuild the home page.
			string shown = Session.Play(Opened + "tap " + Core + "firstInformation#ClickedClose\nwait 6\nshow " + Core + "mypageView/dotContainer\n"
				+ "tap UIContainer/footer#OnUnitClicked\nwait 2\ntap UIContainer/footer#OnMypageClicked\nwait 2\nshow " + Core + "mypageView");
			Assert.Contains("Dot1 sprite=dotsBlue", shown);
			// The expected count is taken from the server's mail list, so it follows any change to
			// the seed mails.
			Assert.Contains("mailLabel \"" + Session.Server.player_mail.Count(m => m.is_new) + "\"", shown);
			Assert.Contains("txt_name \"アルト\"", shown);
		}

		[Fact]
		public void NoticesOpenAfterTheGiftNoticeOnThisServersPagesAndClose()
		{
			// The gift notice closed by the back key, as by its OK.
			string shown = Session.Play(Bonus + "tap " + Core + "loginCampaignPanel#clickHandle\nwait 1\nkey Escape\nwait 1\nshow " + Core + "firstInformation\ntap " + Core + "firstInformation#ClickedClose\nwait 1\nshow UIContainer/coreContainer");
			// The show output starts with the notice's webview, which proves the notices opened
			// once the gift notice was closed by Escape.
			Assert.StartsWith("firstInformation\n  webview", shown);
			// Only the part after the coreContainer header is searched, so the notice must be gone
			// from the tree after its close.
			Assert.DoesNotContain("firstInformation", shown.Substring(shown.IndexOf("coreContainer")));
			// The notice page is loaded from the local server on a loopback port, not from a
			// remote address.
			Assert.Matches("webview loading: http://127.0.0.1:\\d+/website/official_info/list/\\w+/", Session.Log);
		}

		[Fact]
		public void LoginBonusShowsAfterTheLoginMovieOnceADayAndPutsTheDaysRewardInTheGiftBox()
		{
			string list = Core + "MyPageGiftList";
			// Played from the title through the login movie: the login display is captured at 2.3
			// seconds and the campaign panel at 6 seconds in all.
			string shown = Session.Play("wait 3\ntap UIContainer/LinkStart/linkStart\nwait 2.3\nshow UIContainer/loginDisplay\nwait 3.7\nshow " + Core + "loginCampaignPanel\n"
				+ "tap " + Core + "loginCampaignPanel#clickHandle\nwait 1\nshow UIContainer/coreContainer\ntap " + Core + "popup/okBtn#OnBtnOKClicked\nwait 1\n"
				+ "tap " + Core + "mypageView#OnMailBtnClick\nwait 2\nshow " + list + "/grid/MyPageGiftItem_0\ntap " + list + "#onBtnClicked\nwait 2");
			Assert.StartsWith("loginDisplay\n", shown);
			Assert.Contains("ログイン2日目！\n明日もログインしてね", shown);
			Assert.Contains("2日目\n狼の牙 ×2", shown);
			// Split yields one more part than there are matches, so a single panel shown gives 2
			// parts and a count of 1.
			Assert.Equal(1, shown.Split("loginCampaignPanel").Length - 1);
			Assert.Contains("popupMessage \"未受け取りのプレゼントが3件", shown);
			Assert.Contains("lblGiftTitle \"ログインボーナス\"", shown);
			Assert.Contains("lblGiftDescrible \"狼の牙 ×2\"", shown);
			// The day-2 reward of two wolf fangs is received through the gift box, which leaves
			// material 2 at 8.
			Assert.Equal(8, Session.Server.player_material.Find(m => m.m_material_id == 2).amount);
			// A second sign-in on the same day shows no bonus panel.
			Assert.DoesNotContain("loginCampaignPanel", Session.Play(Bonus + "show UIContainer/coreContainer", again: true));
			// The second sign-in adds no further gift: the mail count stays at 3.
			Assert.Equal(3, Session.Server.player_mail.Count);
		}

		[Fact]
		public void GiftBoxReceivesOneFromItsDetailThenTheRest()
		{
			string list = Core + "MyPageGiftList";
			// The first gift is received from the detail dialog of row 2, then the rest from the
			// list's button, and finally the header's return leads back home.
			string shown = Session.Play(Bonus + "tap " + Core + "mypageView#OnMailBtnClick\nwait 2\ntap " + list + "/grid/MyPageGiftItem_2/giftItem#ItemOnClicked\nwait 1\n"
				+ "show " + Core + "MyPageGiftDetailDlg(Clone)\ntap " + Core + "MyPageGiftDetailDlg(Clone)#OnBtnReceiveClicked\nwait 2\nshow " + list + "/lblGiftNum\n"
				+ "tap " + Core + "MyPageGiftResultDlg(Clone)#OnBtnOKClicked\nwait 1\ntap " + list + "#onBtnClicked\nwait 2\nshow " + list + "/lblGiftNum\n"
				+ "tap " + Core + "MyPageGiftResultDlg(Clone)#OnBtnOKClicked\nwait 1\ntap UIContainer/header#OnReturnButtonClicked\nwait 2\nshow " + Core + "mypageView/mailLabel");
			Assert.Contains("lblMessage \"エリナ\"", shown);
			// The counter goes 3 to 2 after the single receipt, then to 0 after receiving the
			// rest, and the home page's mail badge ends up empty.
			Assert.Contains("lblGiftNum \"2/3\"", shown);
			Assert.Contains("lblGiftNum \"0/3\"", shown);
			Assert.Contains("mailLabel \"\"", shown);
			Assert.Equal(4910, Session.Server.player_material.Find(m => m.m_material_id == 1).amount);
			Assert.Equal(3, Session.Server.player_npc_character.Count(u => u.m_npc_character_id == 2));
		}

		[Fact]
		public void QuestTopPagesItsWorldsAndOpensAChaptersQuests()
		{
			// Next then previous pages back to the first world before its chapter grid is shown.
			string shown = Session.Play(Bonus + "tap UIContainer/footer#OnQuestClicked\nwait 2\ntap " + Core + "questView#OnBtnNextClicked\nwait 1\ntap " + Core + "questView#OnBtnPrevClicked\nwait 1\n"
				+ "show " + Core + "questView/worldGrid\ntap " + Core + "questView/worldGrid/word_0/chapterGrid/map_101\nwait 3\nshow " + Core + "QuestCollectonView(Clone)/collectionView");
			Assert.Contains("txtName \"第1章 旅立ち\"", shown);
			Assert.Contains("Title \"森の入口\"", shown);
			Assert.Contains("QPText \"4\"", shown);
			// No log line names the quest collection script while its view opens.
			Assert.DoesNotContain("QuestCollectionViewScript", Session.Log);
		}

		[Fact]
		public void AChapterReachedBeforeItsGroupHasARecordShowsLockedOnTheQuestTop()
		{
			// The prepare step adds a locked record for chapter 102 before play, so its map shows
			// the text asking for chapter 1 to be cleared.
			string shown = Session.Play(Bonus + "tap UIContainer/footer#OnQuestClicked\nwait 2\nshow " + Core + "questView/worldGrid/word_0/chapterGrid",
				prepare: () => Session.Server.player_quest_clear.current_cleared_chapters.Add(new Game.Api.Model.PlayerSignIn.PlayerCurrentClearedChapter { m_quest_chapter_id = 102, last_m_quest_group_id = 10201, is_lock = true }));
			Assert.Contains("lockChapter \"「第1章 旅立ち」をクリアすると解放されます\"", shown);
			Assert.Contains("txtName \"第1章 旅立ち\"", shown);
		}

		[Fact]
		public void QuestLogListsTheChaptersWithStoriesAndReplaysThem()
		{
			// In log mode the chapter lists groups with stories, and tapping group 10101 replays
			// its scenario through to its close.
			string shown = Session.Play(Bonus + "tap UIContainer/footer#OnQuestClicked\nwait 2\ntap " + Core + "questView#ClickedLog\nwait 1\n"
				+ "tap " + Core + "questView/worldGrid/word_0/chapterGrid/map_101\nwait 3\nshow " + Core + "QuestLogGroupList(Clone)\ntap " + Core + "QuestLogGroupList(Clone)/theGrid/10101\nwait 3");
			Assert.Contains("Text \"はじまりの草原\"", shown);
			Assert.Contains("scenario close", Session.Log);
		}

		[Fact]
		public void QuestRewardPageOpensTheChaptersListOnThisServer()
		{
			// The reward button opens a webview titled with the reward list, loading chapter 101's
			// page from the local server.
			string shown = Session.Play(Bonus + "tap UIContainer/footer#OnQuestClicked\nwait 2\ntap " + Core + "questView/worldGrid/word_0/chapterGrid/map_101\nwait 3\n"
				+ "tap " + Core + "QuestCollectonView(Clone)#RewardBtnClicked\nwait 1\nshow " + Core + "WebViewPresenter(Clone)");
			Assert.Contains("title \"報酬一覧\"", shown);
			Assert.Matches("webview loading: http://127.0.0.1:\\d+/website/quest/reward/list/101/\\w+/", Session.Log);
		}

		[Fact]
		public void AQuestDoesNotStartWithTheMaterialsBagOverfilledByAGift()
		{
			// Receiving every gift first overfills the materials bag, so tapping quest 1010102
			// opens the bag-full dialog instead of starting the quest.
			string shown = Session.Play(Bonus + "tap " + Core + "mypageView#OnMailBtnClick\nwait 2\ntap " + Core + "MyPageGiftList#onBtnClicked\nwait 2\n"
				+ "tap UIContainer/footer#OnQuestClicked\nwait 2\ntap " + Core + "questView/worldGrid/word_0/chapterGrid/map_101\nwait 3\n"
				+ "tap " + Core + "QuestCollectonView(Clone)/collectionView/grid/1010102\nwait 2\nshow " + Core + "packageFull");
			Assert.Contains("Title \"素材所持数オーバー\"", shown);
			// AP stays at the seed's 20 because no quest was paid for.
			Assert.Equal(20, Session.Server.player.hp);
		}

		[Fact]
		public void TooLittleApOpensTheRefillWhichAddsAWholeMaximumForACoin()
		{
			string group = Core + "QuestSpecialSingleGroup(Clone)/theGrid/0";
			// The special stage costs more AP than the player has, which opens the refill dialog.
			// After buying, tapping the stage again reaches the helper list.
			string shown = Session.Play(SpecialList + "tap " + Core + "special/theGrid/0\nwait 2\ntap " + group + "\nwait 1\nshow " + Core + "QuestAPFailedDlg\n"
				+ "tap " + Core + "QuestAPFailedDlg#onBtnPurchaseBtnClicked\nwait 2\nshow UIContainer/header\ntap " + group + "\nwait 2\nshow " + Core + "guestSelect/QuestGuestSelectList/Grid");
			Assert.Contains("haveLbl \"10\"", shown);
			Assert.Contains("apLabel \"50/30\"", shown);
			Assert.Contains("friendName \"ミナ\"", shown);
			// The refill adds the full maximum of 30 to the seed's 20, giving 50 (over the
			// maximum), and takes one of 10 coins, leaving 9.
			Assert.Equal(50, Session.Server.player.hp);
			Assert.Equal(9, Session.Server.player.coin);
		}

		[Fact]
		public void SpecialQuestsListTheServersGroupsAndTheirStages()
		{
			// Group 1 of the special list is opened to show its stages.
			string shown = Session.Play(SpecialList + "show " + Core + "special\ntap " + Core + "special/theGrid/1\nwait 2\nshow " + Core + "QuestSpecialSingleGroup(Clone)");
			// Row 1 of the list shows a remaining-time label.
			Assert.Contains("1\n      timeLabel \"残り", shown);
			Assert.Contains("Title \"宝物庫の扉\"", shown);
			Assert.Contains("Title \"宝物庫の奥\"", shown);
			Assert.Contains("keyValue \"x3\"", shown);
		}

		[Fact]
		public void KeysOpenALockedStageOnlyWhenThereAreEnough()
		{
			string popup = Core + "QuestSpecialKeyNotEnoughPopup";
			string stages = Core + "QuestSpecialSingleGroup(Clone)/theGrid/";
			// Stage 1 asks for 3 keys against 2 held, so only OK is offered; stage 0 asks for 2,
			// so confirming spends them.
			string shown = Session.Play(SpecialList + "tap " + Core + "special/theGrid/1\nwait 2\ntap " + stages + "1\nwait 1\nshow " + popup + "\ntap " + popup + "#ClickedOKButton\nwait 1\n"
				+ "tap " + stages + "0\nwait 1\nshow " + popup + "\ntap " + popup + "#ClickedConfirmButton\nwait 2\nshow " + Core + "guestSelect/QuestGuestSelectList/Grid");
			Assert.Contains("requiredAmount \"3\"\n  gainedAmount \"2\"\n  notEnoughText\n  okButton", shown);
			Assert.Contains("requiredAmount \"2\"\n  gainedAmount \"2\"\n  cancelButton\n  confirmButton", shown);
			Assert.Contains("friendName \"ミナ\"", shown);
			// Both keys are spent by the confirm, and stage 5 is the only release the server has
			// recorded.
			Assert.Equal(0, Session.Server.player_quest_key_item[0].amount);
			Assert.Equal(new[] { 5 }, GameServer.State.released);
		}
	}
}
