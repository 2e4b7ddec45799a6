using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The start, as the player runs it: splash, title, and for a device the server knows, the
	/// master data download, sign-in and the home page; for one whose player was never created, the tutorial.
	/// </summary>
	[Collection("player")]
	public class StartTests
	{
		[Fact]
		public void KnownPlayerSignsInToTheHomePage()
		{
			string shown = Session.Play(Session.Home + "show UIContainer/coreContainer/mypageView\nshow UIContainer/header");
			Assert.Contains("txt_name \"" + Session.Server.player.name + "\"", shown);
			Assert.Contains("txt_level \"3\"", shown);
			Assert.Contains("lblLevel \"005\"", shown);
			Assert.Contains("load csvname::m_character_awake_aura", Session.Log);
			Assert.Contains("downLoad Complete", Session.Log);
		}

		[Fact]
		public void ARegisteredDeviceWithNoPlayerGoesIntoTheTutorial()
		{
			// The device was registered (by the tutorial's confirm page, or TestLogin) but its player never created.
			string shown = Session.Play("wait 3\ntap UIContainer/LinkStart/linkStart\nwait 12\nshow UI Root/UIContainer/tutorialBattlePrefb/BattleDlg/textLabel", prepare: () => GameServer.State.devices[GameServer.State.seedDeviceId].signed_up = false);
			Assert.Contains("textLabel \"戦闘が始まったよ。味方をタップすると攻撃できるの。\"", shown);
		}
	}
}
