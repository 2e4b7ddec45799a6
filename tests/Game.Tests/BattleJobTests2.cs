using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The rest of the battle, as the player plays it: skills, effects, items, the menu, defeat and
	/// continue, the detail panel, the back key, the boss and reinforcements.
	/// </summary>
	[Collection("player")]
	public class BattleJobTests2
	{
		const string Panel = "UIContainer/battlePanel/playerPanel/";

		[Fact]
		public void AnUpwardSwipeOnAFullGaugeUsesTheSwordSkill()
		{
			// Two turns of attacks fill the hero's gauge with the gems they drop.
			string shown = Session.Play(BattleJobTests.Quest() + BattleJobTests.Turns(2) + "wait 5\nshow " + Panel + "player0/swordSkillBar\n"
				+ "swipe " + Panel + "player0 up\nwait 10\nshow " + Panel + "player0/swordSkillBar\n" + BattleJobTests.Log);

			Assert.Contains("swordSkillBar value=1\n", shown);
			Assert.Matches(new Regex("lable \"アルトのソードストライク！\"\n\\s*log\\d+\n\\s*lable \"\\S+に\\d+のダメージ\""), shown);
			Assert.Matches(new Regex("swordSkillBar value=0\\.\\d+\n|swordSkillBar value=0\n"), shown);
		}
	}
}
