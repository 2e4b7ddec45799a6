using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Buttons that a prefab wires, reached by the player's "tap PATH#Method".
	/// </summary>
	[Collection("player")]
	public class TapTests
	{
		[Fact]
		public void FooterUnitTabOpensTheUnitListAndARowItsDetail()
		{
			string shown = Session.Play(Session.Home + "tap UIContainer/footer#OnUnitClicked\nwait 2\ntap UIContainer/coreContainer/unitView/grid/listBtn\nwait 2\n"
				+ "show UIContainer/coreContainer\ntap UIContainer/coreContainer/unitList/scrollView/grid/playerNpcCharacter_0#ItemOnClicked\nwait 2\nshow UIContainer/coreContainer/UnitDetail");
			Assert.Contains("lblOwnNum \"6/50\"", shown);
			Assert.Contains("nameLabel \"剣士ルーク\"", shown);
		}
	}
}
