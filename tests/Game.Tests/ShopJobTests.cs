/*
 * Plays the shop and the menu through the Player process. Each test builds one command script of
 * taps, typed text, slider moves, waits and show requests, runs it with Session.Play, and checks
 * the printed labels, the script log or the server's state afterwards. After 'tap', a path names a
 * scene object and the text after '#' names the handler to call on it. The Collection attribute
 * puts these tests in the player collection, whose definition disables parallel runs, so they take
 * turns with the shared in-process server; Play reloads the server's seed unless told to go on, so
 * the server counts checked here start from the seed.
 */
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The shop (gacha, coins, medals) and the menu, each reached from the seed player's home page
	/// and played by taps.
	/// </summary>
	[Collection("player")]
	public class ShopJobTests
	{
		const string Core = "UIContainer/coreContainer/";
		/// <summary>
		/// The suffix picks a card on the home page grid: 5 opens the gacha list, 6 the coin
		/// purchase list and 13 the medal exchange, as the scripts below use them.
		/// </summary>
		const string Cards = Core + "mypageView/scrollGrid/questDragItem_";
		/// <summary>
		/// Taps OK on the popup that follows Session.Home in every script here, before any home
		/// page card is tapped.
		/// </summary>
		const string Ok = "tap " + Core + "popup/okBtn#OnBtnOKClicked\nwait 1\n";
		const string Coins = Core + "upgradePurchaseList(Clone)";
		/// <summary>
		/// Reaches the menu top through the home page's setting button; Rows is the prefix of its
		/// row buttons.
		/// </summary>
		const string Menu = Session.Home + Ok + "tap " + Core + "mypageView#OnSettingBtnClick\nwait 2\n";
		const string Rows = Core + "menuTop/Scroll View/Grid/";

		const string Gacha = Core + "gachaView/";
		/// <summary>
		/// The gacha list shows gachaItem0 to gachaItem2, and the arrow buttons move between them.
		/// </summary>
		const string Gachas = Session.Home + Ok + "tap " + Cards + "5\nwait 4\n";

		static string Draw(int item)
		{
			// Shows the confirm dialog before confirming, so its cost text lands in the output,
			// then waits 6 for the result screen.
			return "tap " + Gacha + "gachaItem" + item + "/gachaBtnSprite2D1#GachaBtn1Clicked\nwait 1\nshow " + Core + "gachaConfirm\ntap " + Core + "gachaConfirm#ConfirmBtnClicked\nwait 6\n";
		}

		[Fact]
		public void TheGachaListShowsEachGachaWithItsPriceAndWhatIsHeld()
		{
			// Expected: a price of 100, 300 points and 1 ticket held; after one step right, the
			// second dot carries the blue sprite.
			string shown = Session.Play(Gachas + "show " + Core + "gachaView\ntap " + Gacha + "rightArrowBtn#RightArrowBtnClicked\nwait 2\nshow " + Gacha + "dotContainer");
			Assert.Contains("payNum1 \"100\"", shown);
			Assert.Contains("havingNum \"300pt\"", shown);
			Assert.Contains("havingNum \"1枚\"", shown);
			Assert.Contains("GreenDot(Clone)@1 sprite=dotsBlue", shown);
		}

		[Fact]
		public void FriendPointAndTicketDrawsAddUnitsUntilTheTicketsRunOut()
		{
			// One friend point draw on item 0, then a ticket draw on item 2 uses the only ticket,
			// so a third tap on item 2 gets the not-enough alert instead of the confirm dialog.
			string shown = Session.Play(Gachas + Draw(0) + "show " + Core + "GachaResult/nameLabel\ntap " + Core + "GachaResult#ReturnBack\nwait 3\n"
				+ "tap " + Gacha + "leftArrowBtn#LeftArrowBtnClicked\nwait 2\n" + Draw(2) + "tap " + Core + "GachaResult#ReturnBack\nwait 3\n"
				+ "tap " + Gacha + "gachaItem2/gachaBtnSprite2D1#GachaBtn1Clicked\nwait 1\nshow UIContainer/coreContainer");
			Assert.Contains("usePointLabel \"スカウトポイントを100消費します\"", shown);
			Assert.Contains("nameLabel \"", shown);
			Assert.Contains("alert \"ガチャチケットが足りません\"", shown);
			Assert.DoesNotContain("bossBattleNpcMap", shown);
			Assert.Equal(7, Session.Server.player_npc_character.Count);
			// 300 - 100 = 200 friend points, and the ticket gacha's count goes from 1 to 0.
			Assert.Equal(200, Session.Server.player.friend_point);
			Assert.Equal(0, GameServer.State.gachaList.Find(g => g.type == "ticket").having_num);
		}

		[Fact]
		public void TheDrawResultsNextLeadsBackToTheGachaList()
		{
			// ShowBonus on the result's next button leaves the result screen, and the list shows
			// 200 points after one draw of 100.
			string shown = Session.Play(Gachas + Draw(0) + "tap " + Core + "GachaResult/resultPanel/bottomPanel/nextBg#ShowBonus\nwait 3\nshow UIContainer/coreContainer");
			Assert.DoesNotContain("GachaResult", shown);
			Assert.Contains("havingNum \"200pt\"", shown);
		}

		[Fact]
		public void CoinDrawsSpendTheCoinsHeldUntilTooFewAreLeft()
		{
			string back = "show UIContainer/header/lblCoin\ntap " + Core + "GachaResult#ReturnBack\nwait 3\n";
			// Item 1 is the coin draw at 5 per draw: the 10 coins held read 5 after the first and
			// 0 after the second, and a third tap shows the confirm dialog with 0 held and a
			// purchase button.
			string shown = Session.Play(Gachas + "tap " + Gacha + "rightArrowBtn#RightArrowBtnClicked\nwait 2\n" + Draw(1) + "show " + Core + "GachaResult/nameLabel\n" + back + Draw(1) + back
				+ "tap " + Gacha + "gachaItem1/gachaBtnSprite2D1#GachaBtn1Clicked\nwait 1\nshow " + Core + "gachaConfirm");
			Assert.Contains("message2 \"ジュエルを5個消費します\"", shown);
			Assert.Contains("nameLabel \"", shown);
			Assert.Contains("lblCoin \"5\"", shown);
			Assert.Contains("lblCoin \"0\"", shown);
			Assert.Contains("right \"[ffcc00]0[-]\"", shown);
			Assert.Contains("purchaseBtn", shown);
			Assert.Equal(0, Session.Server.player.coin);
			Assert.Equal(7, Session.Server.player_npc_character.Count);
		}

		[Fact]
		public void TheRatesPagesOpenForEachGacha()
		{
			// The rates buttons of items 0 and 2 open the web view, and the log records the drop
			// page each one requested.
			string shown = Session.Play(Gachas + "tap " + Gacha + "gachaItem0/cutUsBtn#CutUsBtnClicked\nwait 1\nshow " + Core + "WebViewPresenter(Clone)/title\n"
				+ "tap " + Core + "WebViewPresenter(Clone)#ClickedClose\nwait 1\ntap " + Gacha + "leftArrowBtn#LeftArrowBtnClicked\nwait 2\ntap " + Gacha + "gachaItem2/cutUsBtn#CutUsBtnClicked\nwait 1");
			Assert.Contains("title \"提供割合\"", shown);
			Assert.Contains("gacha/drop/2", Session.Log);
			Assert.Contains("gacha/drop/3", Session.Log);
		}

		[Fact]
		public void MedalsAreExchangedIntoTheGiftBoxAndTooFewAreRefused()
		{
			string panel = Core + "medalExchangePanel(Clone)/";
			string popup = Core + "exchangePopup(Clone)";
			// Confirms in the popup, prints the reward's name from the result popup and closes it
			// so the list shows again.
			string exchange = "wait 1\ntap " + popup + "/btnExchange#OnExchange\nwait 2\nshow " + Core + "exchangeResultPopup(Clone)/rewardName\ntap " + Core + "exchangeResultPopup(Clone)#OnClose\nwait 2\n";
			// Two exchanges in a row, the second on the equipment tab: after each the list shows again.
			string shown = Session.Play(Session.Home + Ok + "tap " + Cards + "13\nwait 3\nshow " + panel + "grid\ntap " + panel + "grid/exchangeItem1\nwait 1\nshow " + popup + "\ntap " + popup + "#OnClose\nwait 1\n"
				+ "tap " + panel + "grid/exchangeItem0\n" + exchange + "show " + Core + "medalExchangePanel(Clone)\n"
				+ "tap " + panel + "typeButtonPrefabGroup/typeButtonPrefab(Clone)@1\nwait 1\ntap " + panel + "grid/exchangeItem0\n" + exchange + "show " + panel + "grid");
			Assert.Contains("itemName \"エリナ\"", shown);
			Assert.Contains("exchangeText \"メダル50枚と交換しますか？\"", shown);
			// Item 1 is refused for too few medals; 10 medals remain afterwards, and its exchange
			// count shows a red 0.
			Assert.Contains("medalNotEnough", shown);
			Assert.Contains("rewardName \"エリナ\"", shown);
			Assert.Contains("playerMedalCount \"10\"", shown);
			Assert.Contains("canChangeNum \"[e60012]0\"", shown);
			Assert.Contains("rewardName \"シルバーレイピア\"", shown);
			// Only the output after the last line ending in "grid" is searched, so the name must
			// appear in the list shown after the second exchange.
			Assert.Contains("itemName \"シルバーレイピア\"", shown.Substring(shown.LastIndexOf("grid\n")));
			Assert.Equal(5, Session.Server.player.stone_num);
			// The reward arrives as a mail, the first in the server's mail list.
			Assert.Equal("メダル交換", Session.Server.player_mail[0].title);
		}

		[Fact]
		public void BuyingCoinsAsksTheBirthdayOnceAndEndsUnpaid()
		{
			string birthday = Core + "CheckBirthday";
			// The 30th of February is refused and the error step shows; day 3 is accepted after
			// two OKs, and the second tap on the pack goes straight to the purchase confirmation
			// without asking again.
			string shown = Session.Play(Session.Home + Ok + "tap " + Cards + "6\nwait 2\nshow " + Coins + "/grid\ntap " + Coins + "/grid/upgradePurchaseItemcoin_pack_2#OnItemClick\nwait 2\n"
				+ "type " + birthday + "/yearInput 1990\ntype " + birthday + "/monthInput 2\ntype " + birthday + "/dayInput 30\ntap " + birthday + "#OnClickOK\nwait 1\nshow " + birthday + "\n"
				+ "type " + birthday + "/dayInput 3\ntap " + birthday + "#OnClickOK\nwait 2\ntap " + birthday + "#OnClickOK\nwait 1\n"
				+ "tap " + Coins + "/grid/upgradePurchaseItemcoin_pack_2#OnItemClick\nwait 3\nshow " + Core + "popup\n" + Ok + "wait 2\nshow UIContainer/header/lblCoin");
			Assert.Contains("lblAmount \"¥120\"", shown);
			Assert.Contains("lblTotalNum \"33個\"", shown);
			Assert.Contains("inputErrorStep", shown);
			Assert.Contains("popupTitle \"購入確認\"", shown);
			Assert.Contains("lblCoin \"10\"", shown);
			// Tapping OK on that confirmation leaves the coins at 10 both on the server and in the
			// header.
			Assert.Equal(10, Session.Server.player.coin);
			Assert.Equal(1990, GameServer.State.birthday.Value.Year);
		}

		[Fact]
		public void TheCoinBalanceShowsPaidAndFreeCoins()
		{
			// All 10 coins held are free, none paid.
			string shown = Session.Play(Session.Home + Ok + "tap " + Cards + "6\nwait 2\ntap " + Coins + "#onClickOwnCoins\nwait 2\nshow " + Core + "UpgradePurchaseLogDlg(Clone)");
			Assert.Contains("lblOwnCount \"10\"", shown);
			Assert.Contains("lblPayCoinNum \"0\"", shown);
			Assert.Contains("lblFreeCoinNum \"10\"", shown);
		}

		[Fact]
		public void SoundAndPushSettingsAreKeptAfterLeaving()
		{
			string grid = Core + "MenuSetting/grid";
			// Sets the sliders to 0.8 and 0.1 and turns the switch off, returns, reopens the
			// settings and shows them again.
			string shown = Session.Play(Menu + "tap " + Rows + "settingBtn\nwait 2\nslide " + grid + "/MenuSettingSlider(Clone)/Slider#OnValueChange 0.8\n"
				+ "slide " + grid + "/MenuSettingSlider(Clone)@1/Slider#OnValueChange 0.1\ntap " + grid + "/MenuSettingSwitch(Clone)/settingSwitchBtn#SwitchChange\nwait 1\n"
				+ "tap UIContainer/header/btnReturn#OnReturnButtonClicked\nwait 2\ntap " + Rows + "settingBtn\nwait 2\nshow " + grid);
			Assert.Contains("Slider value=0.8", shown);
			Assert.Contains("Slider value=0.1", shown);
			Assert.Contains("switchStatusLB \"OFF\"", shown);
		}

		[Fact]
		public void HelpShowsTheTextOfATopic()
		{
			string shown = Session.Play(Menu + "tap " + Core + "menuTop#helpBtnOnClick\nwait 2\nshow " + Core + "helpTop\ntap " + Core + "helpTop/Scroll View/Grid/MHelplargecategory#1\nwait 2\n"
				+ "show " + Core + "creditsTop\ntap " + Core + "creditsTop/Scroll View/Grid/MHelpSmallCategory#2\nwait 2\nshow " + Core + "MenuHelpText");
			Assert.Contains("titleLabel \"バトル\"", shown);
			Assert.Contains("titleLabel \"クエストについて\"", shown);
			Assert.Contains("textLabel \"素材を集めると装備を作成できます。\"", shown);
		}

		[Fact]
		public void TermsAndCreditsOpenTheirPages()
		{
			string credits = Core + "creditsTop/Scroll View/Grid/";
			// newsDlgBtn opens the page titled with the terms, and giftListBtn opens the credits
			// page.
			string shown = Session.Play(Menu + "tap " + Core + "menuTop#creditsBtnClick\nwait 2\ntap " + credits + "newsDlgBtn\nwait 1\nshow " + Core + "WebViewPresenter(Clone)/title\n"
				+ "tap " + Core + "WebViewPresenter(Clone)#ClickedClose\nwait 1\ntap " + credits + "giftListBtn\nwait 1\nshow " + Core + "WebViewPresenter(Clone)/title");
			Assert.Contains("title \"利用規約\"", shown);
			Assert.Contains("title \"クレジット\"", shown);
			Assert.Contains("website/policy/android", Session.Log);
			Assert.Contains("website/credit/", Session.Log);
		}

		[Fact]
		public void LinksOpenTheirPagesAndRestartReturnsToTheTitle()
		{
			string menu = "tap " + Core + "menuTop#";
			// The four link buttons each write an OpenURL line to the log; returnBtnClick asks in
			// a popup, and confirming returns to the title with linkStart.
			string shown = Session.Play(Menu + menu + "officialBtnClick\n" + menu + "strategyClick\n" + menu + "bindBtnClick\n" + menu + "inviteCodeBtnOnClick\n"
				+ menu + "returnBtnClick\nwait 1\nshow " + Core + "popup\ntap " + Core + "popup/confirmBtn#OnBtnConfirmClicked\nwait 4\nshow UIContainer/LinkStart");
			Assert.Contains("OpenURL http://official.example/sp/", Session.Log);
			Assert.Contains("OpenURL http://guide.example/sp/kouryaku_crg/", Session.Log);
			Assert.Contains("OpenURL https://community.example/community/index?id=9750", Session.Log);
			Assert.Contains("OpenURL http://127.0.0.1:", Session.Log);
			Assert.Contains("popupTitle \"タイトルへ戻る\"", shown);
			Assert.Contains("linkStart", shown);
		}

		[Fact]
		public void TheSettingPanelListsThisMachineAmongTheHosts()
		{
			string panel = Core + "SettingPanel(Clone)";
			// The panel shows the session's loopback host in a urlLabel, and tapping the first
			// server item puts another host into showLabel.
			string shown = Session.Play(Menu + "tap " + Core + "menuTop#garrirexBtnClick\nwait 1\nshow " + panel + "\ntap " + panel + "/serverSelectItem(Clone)\nshow " + panel + "/showLabel");
			Assert.Contains("urlLabel \"http://127.0.0.1:", shown);
			Assert.Contains("showLabel \"http://feature1.staging.example\"", shown);
		}
	}
}
