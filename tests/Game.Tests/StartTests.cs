using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The start, as the player runs it: splash, title, and for a device the server knows, the
	/// master data download, sign-in and the home page.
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
	}
}
