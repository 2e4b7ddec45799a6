/*
 * A response that adds one HeroCharacter to the shared Response fields.
 */
using Game.Api.Model.PlayerSignIn;
using Game.GlobalData;

namespace Game.Api.Model
{
	public class UnitUpgradeHeroResponse : Response
	{
		public HeroCharacter character;
				
		public UnitUpgradeHeroResponse ()
		{
		}
	}
}
