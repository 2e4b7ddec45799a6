using System.Text.RegularExpressions;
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
				+ "tap UIContainer/LinkStart/clearCacheBtn\nwait 1\nkey Escape\nwait 1\n" + popup
				+ "tap UIContainer/LinkStart/clearCacheBtn\nwait 1\ntap UIContainer/coreContainer/CacheCleaningConfirmPopUp/confirmBtn\nwait 0.6\nshow Splash\nwait 3\n"
				+ "tap UIContainer/LinkStart/linkStart\nwait 3\nshow UIContainer/header/lblGold");
			Assert.StartsWith("CacheCleaningConfirmPopUp\n  confirmBtn\n  cancelBtn\n", shown);
			// closed by its cancel button, then by the back key
			Assert.Contains("no active object at UIContainer/coreContainer/CacheCleaningConfirmPopUp\nno active object at UIContainer/coreContainer/CacheCleaningConfirmPopUp\nSplash\n", shown);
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
			const string recover = "tap UIContainer/coreContainer/helpTop/Scroll View/Grid/bindBtn#99\nwait 1\ntype UIContainer/coreContainer/AccountRecover/input#CheckInput {0}\ntap UIContainer/coreContainer/AccountRecover/nextBtn#OnNextBtnClicked\nwait 2\n";
			string shown = Session.Play(Session.Home + Menu + "tap UIContainer/coreContainer/menuTop#helpBtnOnClick\nwait 2\n" + string.Format(recover, "") + string.Format(recover, "00000000") + ErrorOk
				+ string.Format(recover, "12345678") + Restart, prepare: () =>
				{
					// A player of another device, whose code an export left.
					Device lost = new Device { device_id = "lost-device", signed_up = true };
					lost.player = JsonMapper.ToObject<PlayerSignInResponse>(GameServer.Program.ToJson(State.player));
					lost.player.player.name = "ユウキ";
					State.devices[lost.device_id] = lost;
					State.accounts["12345678"] = lost.device_id;
				});
			// An empty code leaves the recover button disabled: it sends nothing.
			Assert.Contains("not taken: UIContainer/coreContainer/AccountRecover/nextBtn", shown);
			Assert.Equal(2, Regex.Matches(Session.Log, "auth/migrate\" post request success").Count);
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
		public void NewPlayerGoesThroughTheTutorialToItsHomePage()
		{
			const string tutorial = "tap UI Root/UIContainer/tutorialBattlePrefb/", panel = "tap UI Root/UIContainer/battlePanel/playerPanel/", input = "UIContainer/TutorialPage", main = "tap UIContainer/coreContainer/TutorialMain/";
			string Next(int times, string page = tutorial + "background")
			{
				return string.Concat(System.Linq.Enumerable.Repeat(page + "\nwait 1\n", times));
			}
			string Turns(int times, int end = 12)
			{
				return string.Concat(System.Linq.Enumerable.Repeat(panel + "player0\nwait 3\n" + panel + "player5\nwait 3\n" + panel + "player1\nwait " + end + "\n", times));
			}
			const string page = "show UI Root/UIContainer/tutorialBattlePrefb/BattleDlg/textLabel\n";
			string shown = Session.Play("wait 3\ntap UIContainer/LinkStart/linkStart\nwait 12\n" + page + "show UI Root/UIContainer/battlePanel/playerPanel/player5/nameLabel\n"
				// The first battle, the local sign-in's guest its helper: its pages, each attack the tutorial points at, then the battle won.
				+ Next(4) + tutorial + "player1Clone\nwait 8\n" + Next(3) + tutorial + "player0Clone\nwait 6\n" + tutorial + "background\nwait 6\n"
				+ panel + "player5\nwait 6\n" + tutorial + "background\nwait 6\n" + Next(5) + tutorial + "player5Clone\nwait 6\n" + Turns(4, 8) + "wait 20\n" + page
				// The second: a unit skill, the helper's and a unit's attack, the next wave, a sword skill.
				+ Next(2) + "swipe UI Root/UIContainer/tutorialBattlePrefb/player0Clone down\nwait 8\n" + Next(2) + tutorial + "player5Clone\nwait 8\n" + tutorial + "player1Clone\nwait 10\n"
				+ Turns(2) + page + Next(3) + "swipe UI Root/UIContainer/tutorialBattlePrefb/player1Clone up\nwait 15\n" + Turns(4) + "wait 25\n"
				// The gacha page: the scout button, its confirm, the drawn unit, and the pages to the reload.
				+ Next(1, main + "TutorialBackground") + main + "RareGacha_rareGachaBtn#GachaBtn1Clicked\nwait 2\n" + Next(1, main + "TutorialBackground") + main + "RareGacha_btnConfirm#ConfirmBtnClicked\nwait 6\n"
				+ "show UIContainer/coreContainer/GachaResult/nameLabel\n" + Next(4, main + "TutorialBackground") + "wait 6\n"
				// The character, weapon (the second: 細剣), element and name pages (an empty name first), and the confirm.
				+ "tap " + input + "inputStart/nextBtn\nwait 1\ntap " + input + "inputStart/confirmBtn\nwait 2\ntap " + input + "0030/nextBtn\nwait 1\ntap " + input + "0030/confirmBtn\nwait 2\ntap " + input + "0040/confirmBtn\nwait 2\n"
				+ "tap " + input + "0050/confirmBtn\nwait 1\nshow " + input + "0060\ntap " + input + "0050/PopupConfirmBtn\nwait 2\ntype " + input + "0050/nameInput ユウキ\ntap " + input + "0050/confirmBtn\nwait 2\n"
				+ "show " + input + "0060/charaName\ntap " + input + "0060/confirmBtn\nwait 1\ntap " + input + "0060/MaskBackgroud\nwait 4\nshow UIContainer/coreContainer/mypageView/txt_name", newInstall: true);
			Assert.Contains("textLabel \"戦闘が始まったよ。味方をタップすると攻撃できるの。\"\nnameLabel \"ミナ\"", shown);
			Assert.Contains("textLabel \"ユニットスキルを使ってみよう。\"", shown);
			Assert.Contains("textLabel \"ソードスキルのゲージが満タンになったぞ。\"", shown);
			Assert.Contains("no active object at UIContainer/TutorialPage0060\ncharaName \"ユウキ\"", shown);
			Assert.Contains("txt_name \"ユウキ\"", shown);
			PlayerSignInResponse created = System.Linq.Enumerable.Single(State.devices.Values, d => d.player != null).player;
			Assert.Equal("ユウキ", created.player.name);
			Assert.Equal(3, created.hero_character.m_weapon_category_id);
			Assert.NotEqual(Session.Server.player.id, created.player.id);
			Assert.False(created.play_tutorials.unit_clear || created.play_tutorials.item_clear || created.play_tutorials.quest_clear);
			// It owns what its item tour makes, forges and raises a weapon with: the seed's new_player_items.
			Assert.Equal(6, System.Linq.Enumerable.Single(created.player_material).amount);
			Assert.Equal(1, System.Linq.Enumerable.Single(created.player_quality_up_item).amount);
			// The sign-up's gacha id gives the new player the unit its draw showed.
			int drawn = System.Linq.Enumerable.Single(created.player_npc_character).m_npc_character_id;
			Assert.Contains("nameLabel \"" + GameServer.Master.Row("m_character_kind", GameServer.Master.Int("m_npc_character", drawn, "m_character_kind_id"))["long_name"] + "\"", shown);
		}
	}
}
