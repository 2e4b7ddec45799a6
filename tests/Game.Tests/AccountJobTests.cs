using Game.Api.Model.PlayerSignIn;
using GameServer;
using LitJson;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The account jobs, each run by the player's commands from the title: clearing the cache,
	/// export and import to a second install, recover, and name entry after a sign-in refused for
	/// want of a name.
	/// </summary>
	[Collection("player")]
	public class AccountJobTests
	{
		// The seed player's home page, its login bonus and notice closed.
		const string Opened = "wait 1\ntap UIContainer/coreContainer/loginCampaignPanel#clickHandle\nwait 1\ntap UIContainer/coreContainer/popup/okBtn#OnBtnOKClicked\nwait 2\n";

		// From the home page to the menu.
		const string Menu = Opened + "tap UIContainer/coreContainer/mypageView#OnSettingBtnClick\nwait 2\n";

		// The title's migration button, then the import dialog's next: the login page hands back
		// its code, and the app coming back sends it.
		const string Import = "wait 3\ntap UIContainer/LinkStart/migration\nwait 1\ntap UIContainer/coreContainer/menuMigrationImport#OnNextBtnClicked\nwait 2\n";

		const string ErrorOk = "show UIContainer/coreContainer/popup/popupErrorCode\ntap UIContainer/coreContainer/popup/okBtn#OnBtnOKClicked\nwait 1\n";

		// The success popup's OK restarts the app; the title's tap then signs in.
		const string Restart = "tap UIContainer/coreContainer/menuMigrationImportSuccess#OnBtnOkClicked\nwait 4\ntap UIContainer/LinkStart/linkStart\nwait 3\nshow UIContainer/coreContainer/mypageView/txt_name\n";

		[Fact]
		public void ClearCacheCancelsThenRestartsFromTheSplash()
		{
			const string popup = "show UIContainer/coreContainer/CacheCleaningConfirmPopUp\n";
			string shown = Session.Play("wait 3\ntap UIContainer/LinkStart/clearCacheBtn\nwait 1\n" + popup
				+ "tap UIContainer/coreContainer/CacheCleaningConfirmPopUp/cancelBtn\nwait 1\n" + popup
				+ "tap UIContainer/LinkStart/clearCacheBtn\nwait 1\ntap UIContainer/coreContainer/CacheCleaningConfirmPopUp/confirmBtn\nwait 0.6\nshow Splash\nwait 3\n"
				+ "tap UIContainer/LinkStart/linkStart\nwait 3\nshow UIContainer/header/lblGold");
			Assert.StartsWith("CacheCleaningConfirmPopUp\n  confirmBtn\n  cancelBtn\n", shown);
			Assert.Contains("no active object at UIContainer/coreContainer/CacheCleaningConfirmPopUp\nSplash\n", shown);
			Assert.Contains("lblGold \"5,000\"", shown);
		}

		[Fact]
		public void ExportThenImportOnASecondInstall()
		{
			// Before the export, the login's code names no player: the import is refused.
			string exported = Session.Play(Import + ErrorOk + "tap UIContainer/LinkStart/linkStart\nwait 3\n" + Menu
				+ "tap UIContainer/coreContainer/menuTop#migrationBtnOnClick\nwait 1\ntap UIContainer/coreContainer/menuMigration#OnTopNextBtnClicked\nwait 1\n"
				+ "tap UIContainer/coreContainer/menuMigrationExport#OnNextBtnClicked\nwait 2\nshow UIContainer/coreContainer/menuMigrationExportSuccess");
			Assert.Contains("popupErrorCode \"ZLV001\"", exported);
			Assert.Contains("menuMigrationExportSuccess\n", exported);
			Assert.Equal(State.seedDeviceId, State.accounts[State.accountCode]);

			string imported = Session.Play(Import + "show UIContainer/coreContainer/menuMigrationImportSuccess\n" + Restart, newInstall: true, again: true);
			Assert.StartsWith("menuMigrationImportSuccess\n", imported);
			Assert.Contains("txt_name \"" + Session.Server.player.name + "\"", imported);
			Assert.NotNull(State.devices[State.seedDeviceId].secret_key);
		}

		[Fact]
		public void RecoverWithItsPasscodeSignsInAsTheLostPlayer()
		{
			const string recover = "tap UIContainer/coreContainer/helpTop/Scroll View/Grid/bindBtn#99\nwait 1\ntype UIContainer/coreContainer/AccountRecover/input {0}\ntap UIContainer/coreContainer/AccountRecover#OnNextBtnClicked\nwait 2\n";
			string shown = Session.Play(Session.Home + Menu + "tap UIContainer/coreContainer/menuTop#helpBtnOnClick\nwait 2\n" + string.Format(recover, "00000000") + ErrorOk
				+ string.Format(recover, "12345678") + Restart, prepare: () =>
				{
					// A player of another device, whose code an export left.
					Device lost = new Device { device_id = "lost-device", signed_up = true };
					lost.player = JsonMapper.ToObject<PlayerSignInResponse>(GameServer.Program.ToJson(State.player));
					lost.player.player.name = "ユウキ";
					State.devices[lost.device_id] = lost;
					State.accounts["12345678"] = lost.device_id;
				});
			Assert.Contains("popupErrorCode \"ZLV001\"", shown);
			Assert.Contains("txt_name \"ユウキ\"", shown);
		}

		[Fact]
		public void NameEntryAfterARefusedSignInReachesTheHomePage()
		{
			const string failed = "UIContainer/coreContainer/StartupNameFailedDlg(Clone)/";
			string shown = Session.Play(Session.Home + "tap " + failed + "confirmBtn\nwait 1\nshow UIContainer/coreContainer/popup/popupTitle\ntap UIContainer/coreContainer/popup/okBtn#OnBtnOKClicked\nwait 1\n"
				+ "type " + failed + "nameInput ユウキ\ntap " + failed + "confirmBtn\nwait 1\ntap UIContainer/coreContainer/StartupNameConfirmDlg(Clone)/confirmBtn\nwait 2\n"
				+ "tap UIContainer/LinkStart/linkStart\nwait 3\nshow UIContainer/coreContainer/mypageView/txt_name", prepare: () => Session.Server.player.name = "");
			Assert.Contains("popupTitle \"名前エラー\"", shown);
			Assert.Contains("txt_name \"ユウキ\"", shown);
			Assert.Equal("ユウキ", Session.Server.player.name);
		}

		[Fact]
		public void GuidedToursShowWhileTheirTutorialIsNotPlayed()
		{
			string shown = Session.Play(Session.Home + Opened + "show UIContainer/coreContainer/tutrialMyPage\n"
				+ "tap UIContainer/coreContainer/tutrialMyPage/tutorialUnitNormallBg\nwait 1\ntap UIContainer/footer#OnUnitClicked\nwait 3\nshow UIContainer/coreContainer/TutorialUnit/SecondTutorialDlg/textLabel",
				prepare: () => Session.Server.play_tutorials.unit_clear = false);
			Assert.Contains("tutrialMyPage\n  SecondTutorialDlg\n", shown);
			Assert.Contains("  tutorialUnitNormallBg\n    TutorialPointer\n", shown);
			Assert.Contains("textLabel \"ここがマイページです。", shown);
		}
	}
}
