/*
 * Drives the friend, request, gift and ranking screens by command scripts: each test joins taps,
 * types, waits and shows onto Home, runs them with Session.Play, and checks the dumped text. After
 * the run, Other reads the relations that GameServer.State kept, so a test checks both what the
 * screen said and what the server stored. Every command takes one line, so the string pieces are
 * joined with newlines.
 */
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Friends and rankings, each reached from its home page card and played by taps.
	/// </summary>
	[Collection("player")]
	public class SocialJobTests
	{
		const string Core = "UIContainer/coreContainer/";
		/// <summary>
		/// A card number is appended to pick a home page card, so Cards + "12" names
		/// questDragItem_12.
		/// </summary>
		const string Cards = Core + "mypageView/scrollGrid/questDragItem_";
		/// <summary>
		/// Taps the popup's OK and waits a second; the trailing newline lets it sit between other
		/// commands.
		/// </summary>
		const string Ok = "tap " + Core + "popup/okBtn#OnBtnOKClicked\nwait 1\n";

		/// <summary>
		/// The seed player's home page with the sign-in notice closed.
		/// </summary>
		const string Home = Session.Home + Ok;

		/// <summary>
		/// Returns the relation the server stores for another player, found by player id. Tests
		/// call it after Play, so it shows what the run left behind: "friend", "sent", or the empty
		/// string for no tie.
		/// </summary>
		static string Other(string playerId)
		{
			return GameServer.State.others.Find(o => o.friend.player_id == playerId).relation;
		}

		/// <summary>
		/// Used both as a show target and, with #RankPopup or #PastResult, as a tap target.
		/// </summary>
		const string Ranking = Core + "rankingPanel(Clone)";

		[Fact]
		public void TheHuntRankingListsTheHunters()
		{
			string shown = Session.Play(Home + "tap " + Cards + "12\nwait 3\nshow " + Ranking);
			Assert.Contains("label_rankName \"討伐ポイント\"", shown);
			Assert.Contains("label_rank \"2\"", shown);
			Assert.Contains("playerName \"ミナ\"", shown);
			Assert.Contains("playerPt \"150\"", shown);
		}

		[Fact]
		public void TheRankingListsThePlayersAndAnotherBoardIsChosen()
		{
			// Opens card 11's board, then the board chooser, and picks the item marked @1. It then
			// reopens the chooser and picks the first item, dumping the panel after each choice,
			// so the output holds three panel dumps.
			string shown = Session.Play(Home + "tap " + Cards + "11\nwait 3\nshow " + Ranking + "\ntap " + Ranking + "#RankPopup\nwait 1\nshow " + Core + "RankChoosePop(Clone)\n"
				+ "tap " + Core + "RankChoosePop(Clone)/grid/rankItem(Clone)@1\nwait 3\nshow " + Ranking + "\ntap " + Ranking + "#RankPopup\nwait 1\n"
				+ "tap " + Core + "RankChoosePop(Clone)/grid/rankItem(Clone)\nwait 3\nshow " + Ranking);
			// These Contains checks run over all three dumps, so each value may come from either
			// board.
			Assert.Contains("label_rank \"3\"", shown);
			Assert.Contains("playerPt \"3,500\"", shown);
			Assert.Contains("name \"ユニット育成\"", shown);
			Assert.Contains("playerPt \"12\"", shown);
			Assert.Contains("valueUnit \"体\"", shown);
			// each board keeps the panel's header; the first one is chosen back
			Assert.Equal(3, shown.Split("past \"過去の結果\"").Length - 1);
			// The text from the last panel header on is the third dump, taken after the first
			// board is chosen again. If the panel never showed, LastIndexOf gives -1 and Substring
			// throws.
			string back = shown.Substring(shown.LastIndexOf("rankingPanel(Clone)\n"));
			Assert.Contains("playerPt \"3,500\"", back);
			Assert.Contains("label_rankName \"総合ランキング\"", back);
		}

		[Fact]
		public void APlayerNotOnTheBoardSeesItsTopPlayers()
		{
			// The prepare callback removes p0001 from group 12's first ranking, so the panel shows
			// the out-of-ranking label while the top rows, such as 3,500 points, remain.
			string shown = Session.Play(Home + "tap " + Cards + "11\nwait 3\nshow " + Ranking,
				prepare: () => GameServer.State.rankingGroups.Find(g => g.m_general_ranking_group_id == 12).rankings[0].values.Remove("p0001"));
			Assert.Contains("rankout \"圏外\"", shown);
			Assert.Contains("playerPt \"3,500\"", shown);
		}

		[Fact]
		public void PastRankingsListTheEarlierPeriodsAndOneOpens()
		{
			// The past list is dumped, then its item marked @1 reloads the panel with that
			// period's name, dates and points.
			string shown = Session.Play(Home + "tap " + Cards + "11\nwait 3\ntap " + Ranking + "#PastResult\nwait 3\nshow " + Core + "pastranking\n"
				+ "tap " + Core + "pastranking/parentgird/monsterlitem@1\nwait 3\nshow " + Ranking);
			Assert.Contains("name \"第2回 総合ランキング\"", shown);
			Assert.Contains("time \"4/1 - 9/30\"", shown);
			Assert.Contains("label_time \"開催期間：4/1 - 9/30\"", shown);
			Assert.Contains("playerPt \"5,200\"", shown);
		}

		[Fact]
		public void FriendListShowsTheFriendsAndOneIsRemoved()
		{
			// Card 7's list loses friendListItem1 by delete and confirm; the result popup is
			// dumped and closed before the count is shown.
			string shown = Session.Play(Home + "tap " + Cards + "7\nwait 2\nshow " + Core + "friendList\n"
				+ "tap " + Core + "friendList/scrGrid/friendListItem1/deleteBtn#onFriendDeleteClicked\nwait 1\ntap " + Core + "popup/confirmBtn#OnBtnConfirmClicked\nwait 2\n"
				+ "show " + Core + "popup\n" + Ok + "wait 1\nshow " + Core + "friendList/friendNum");
			Assert.Contains("friendName \"ミナ\"", shown);
			Assert.Contains("friendName \"リオ\"", shown);
			Assert.Contains("popupMessage \"フレンドを解除しました\"", shown);
			// Two friends before, one after: 1 of a 30 cap. p0005 loses its relation while p0002
			// stays a friend.
			Assert.Contains("Num \"1/30\"", shown);
			Assert.Equal("", Other("p0005"));
			Assert.Equal("friend", Other("p0002"));
		}

		[Fact]
		public void SearchRefusesAnUnknownIdAndSendsARequestToAKnownOneButNotToAFriend()
		{
			string search = Core + "searchView";
			// An unknown id gives the not-found popup. 10000004 opens the player's info, and its
			// right button sends a request. 10000002 is refused as a friend or pending request.
			// Each popup but the last is closed before the next id is typed.
			string shown = Session.Play(Home + "tap " + Cards + "8\nwait 2\ntype " + search + "/friendId 99999999\ntap " + search + "#SearchBtnClicked\nwait 2\nshow " + Core + "popup\n" + Ok
				+ "type " + search + "/friendId 10000004\ntap " + search + "#SearchBtnClicked\nwait 2\nshow " + Core + "friendInfo\ntap " + Core + "friendInfo#RightBtnClicked\nwait 2\nshow " + Core + "popup\n" + Ok
				+ "type " + search + "/friendId 10000002\ntap " + search + "#SearchBtnClicked\nwait 2\ntap " + Core + "friendInfo#RightBtnClicked\nwait 2\nshow " + Core + "popup");
			Assert.Contains("popupMessage \"該当するプレイヤーが見つかりませんでした\"", shown);
			Assert.Contains("friendName \"セラ\"", shown);
			Assert.Contains("popupMessage \"フレンド申請を送りました\"", shown);
			Assert.Contains("popupMessage \"既にフレンドか申請中のプレイヤーです\"", shown);
			Assert.Equal("sent", Other("p0004"));
		}

		[Fact]
		public void RequestsAreApprovedRefusedAndCancelled()
		{
			string list = Core + "requestList/";
			// The first received request is approved, the next first one is deleted and its popup
			// closed, then applyBtn switches to the sent tab, whose first entry is deleted and
			// confirmed.
			string shown = Session.Play(Home + "tap " + Cards + "9\nwait 2\nshow " + list + "scrGrid\n"
				+ "tap " + list + "scrGrid/friendRequestItem0/confirmBtn#OnClickConfirmBtn\nwait 2\nshow " + Core + "popup\n" + Ok + "wait 1\n"
				+ "tap " + list + "scrGrid/friendRequestItem0/deleteBtn#OnClickDeleteBtn\nwait 2\n" + Ok + "wait 1\n"
				+ "tap " + list + "applyBtn\nwait 2\nshow " + list + "scrGrid\ntap " + list + "scrGrid/friendRequestItem0/deleteBtn#OnClickDeleteBtn\nwait 1\n"
				+ "tap " + Core + "popup/confirmBtn#OnBtnConfirmClicked\nwait 2\nshow " + Core + "popup");
			Assert.Contains("friendName \"ガレン\"", shown);
			Assert.Contains("friendName \"ユナ\"", shown);
			Assert.Contains("friendName \"カイ\"", shown);
			Assert.Contains("popupMessage \"フレンド申請を承認しました\"", shown);
			Assert.Contains("popupMessage \"フレンド申請を取り消しました\"", shown);
			// Approval makes a friend; refusing and cancelling leave no relation.
			Assert.Equal("friend", Other("p0003"));
			Assert.Equal("", Other("p0006"));
			Assert.Equal("", Other("p0007"));
		}

		[Fact]
		public void TheReceivedRequestsStayUnderTheirTabWhenTheSentOnesArriveAfterSwitchingBack()
		{
			string list = Core + "requestList/";
			// There is no wait between the two tab taps, so the sent list's reply can arrive after
			// the tab is back on received; the grid must still hold only received entries.
			string shown = Session.Play(Home + "tap " + Cards + "9\nwait 2\ntap " + list + "applyBtn\ntap " + list + "approvalBtn\nwait 2\nshow " + list + "scrGrid");
			Assert.Contains("friendName \"ガレン\"", shown);
			Assert.DoesNotContain("カイ", shown);
		}

		[Fact]
		public void AGiftIsSentToAFriendOnceADayAndARankLockedOneIsRefused()
		{
			string gifts = Core + "friendGiftSendList/grid/";
			// Tapped twice before the reply rebuilds the list: the second present goes to the same friend.
			string send = "tap " + Core + "FriendGiftSendSelectList/scrGrid/friendListItem0#onFriendSendClicked\n";
			// Present 4 is rank-locked and only gives a popup; present 1 opens the friend list for
			// the double send.
			string shown = Session.Play(Home + "tap " + Cards + "10\nwait 2\nshow " + gifts + "\ntap " + gifts + "friendPresent_4\nwait 1\nshow " + Core + "popup\n" + Ok
				+ "tap " + gifts + "friendPresent_1\nwait 2\nshow " + Core + "FriendGiftSendSelectList/scrGrid\n"
				+ send + send + "wait 2\nshow " + Core + "FriendGiftSendSelectList/scrGrid\nshow " + Core + "popup");
			Assert.Contains("popupMessage \"ランク10以上で送ることができます\"", shown);
			Assert.Contains("friendName \"ミナ\"", shown);
			// From the last scrGrid dump on, ミナ is gone from the rebuilt list.
			Assert.DoesNotContain("ミナ", shown.Substring(shown.LastIndexOf("scrGrid")));
			Assert.Contains("friendName \"リオ\"", shown);
			Assert.Contains("popupErrorCode \"FRD004\"", shown);
			// Only p0002 gets a present day; p0005 keeps 0.
			Assert.NotEqual(0, GameServer.State.others.Find(o => o.friend.player_id == "p0002").presentDay);
			Assert.Equal(0, GameServer.State.others.Find(o => o.friend.player_id == "p0005").presentDay);
		}
	}
}
