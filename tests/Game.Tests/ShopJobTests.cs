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
		const string Cards = Core + "mypageView/scrollGrid/questDragItem_";
		const string Ok = "tap " + Core + "popup/okBtn#OnBtnOKClicked\nwait 1\n";
		const string Coins = Core + "upgradePurchaseList(Clone)";
		const string Menu = Session.Home + Ok + "tap " + Core + "mypageView#OnSettingBtnClick\nwait 2\n";
		const string Rows = Core + "menuTop/Scroll View/Grid/";

		[Fact]
		public void BuyingCoinsAsksTheBirthdayOnceAndEndsUnpaid()
		{
			string birthday = Core + "CheckBirthday";
			string shown = Session.Play(Session.Home + Ok + "tap " + Cards + "6\nwait 2\nshow " + Coins + "/grid\ntap " + Coins + "/grid/upgradePurchaseItemcoin_pack_2#OnItemClick\nwait 2\n"
				+ "type " + birthday + "/yearInput 1990\ntype " + birthday + "/monthInput 2\ntype " + birthday + "/dayInput 30\ntap " + birthday + "#OnClickOK\nwait 1\nshow " + birthday + "\n"
				+ "type " + birthday + "/dayInput 3\ntap " + birthday + "#OnClickOK\nwait 2\ntap " + birthday + "#OnClickOK\nwait 1\n"
				+ "tap " + Coins + "/grid/upgradePurchaseItemcoin_pack_2#OnItemClick\nwait 3\nshow " + Core + "popup\n" + Ok + "wait 2\nshow UIContainer/header/lblCoin");
			Assert.Contains("lblAmount \"¥120\"", shown);
			Assert.Contains("lblTotalNum \"33個\"", shown);
			Assert.Contains("inputErrorStep", shown);
			Assert.Contains("popupTitle \"購入確認\"", shown);
			Assert.Contains("lblCoin \"10\"", shown);
			Assert.Equal(10, Session.Server.player.coin);
			Assert.Equal(1990, GameServer.State.birthday.Value.Year);
		}

		[Fact]
		public void TheCoinBalanceShowsPaidAndFreeCoins()
		{
			string shown = Session.Play(Session.Home + Ok + "tap " + Cards + "6\nwait 2\ntap " + Coins + "#onClickOwnCoins\nwait 2\nshow " + Core + "UpgradePurchaseLogDlg(Clone)");
			Assert.Contains("lblOwnCount \"10\"", shown);
			Assert.Contains("lblPayCoinNum \"0\"", shown);
			Assert.Contains("lblFreeCoinNum \"10\"", shown);
		}

		[Fact]
		public void SoundAndPushSettingsAreKeptAfterLeaving()
		{
			string grid = Core + "MenuSetting/grid";
			string shown = Session.Play(Menu + "tap " + Rows + "settingBtn\nwait 2\nslide " + grid + "/MenuSettingSlider(Clone)/Slider#OnValueChange 0.8\n"
				+ "slide " + grid + "/MenuSettingSlider(Clone)@1/Slider#OnValueChange 0.1\ntap " + grid + "/MenuSettingSwitch(Clone)/settingSwitchBtn#SwitchChange\nwait 1\n"
				+ "tap UIContainer/header/btnReturn#OnReturnButtonClicked\nwait 2\ntap " + Rows + "settingBtn\nwait 2\nshow " + grid);
			Assert.Contains("Slider value=0.8", shown);
			Assert.Contains("Slider value=0.1", shown);
			Assert.Contains("switchStatusLB \"OFF\"", shown);
		}

		[Fact]
		public void LinksOpenTheirPagesAndRestartReturnsToTheTitle()
		{
			string shown = Session.Play(Menu + "tap " + Rows + "officialBtn\ntap " + Rows + "strategyBtn\ntap " + Rows + "bindBtn\ntap " + Core + "menuTop#inviteCodeBtnOnClick\n"
				+ "tap " + Rows + "returnBtn\nwait 1\nshow " + Core + "popup\ntap " + Core + "popup/confirmBtn#OnBtnConfirmClicked\nwait 4\nshow UIContainer/LinkStart");
			Assert.Contains("OpenURL http://official.example/sp/", Session.Log);
			Assert.Contains("OpenURL http://guide.example/sp/kouryaku_crg/", Session.Log);
			Assert.Contains("OpenURL https://community.example/community/index?id=9750", Session.Log);
			Assert.Contains("OpenURL http://127.0.0.1:", Session.Log);
			Assert.Contains("popupTitle \"タイトルへ戻る\"", shown);
			Assert.Contains("linkStart", shown);
		}

		[Fact]
		public void TheDebugPanelsListThisMachineAmongTheHosts()
		{
			string panel = Core + "SettingPanel(Clone)";
			string shown = Session.Play(Session.Home + Ok + "tap " + Core + "mypageView#OnDebugBtnClick\nwait 1\nshow UIContainer/coreContainer\ntap UIContainer/footer#OnMypageClicked\nwait 2\n"
				+ "tap " + Core + "mypageView#OnSettingBtnClick\nwait 2\ntap " + Core + "menuTop#garrirexBtnClick\nwait 1\nshow " + panel + "\ntap " + panel + "/serverSelectItem(Clone)\nshow " + panel + "/showLabel");
			Assert.Contains("urlLabel \"http://127.0.0.1:", shown);
			Assert.Contains("showLabel \"http://feature1.staging.example\"", shown);
			Assert.Contains("MyPageDebug(Clone)", shown);
		}
	}
}
