/*
 * A response that adds one PlayerNpcCharacter to the shared Response fields.
 */
using Game.Api.Model.PlayerSignIn;
using Game.GlobalData;

namespace Game.Api.Model
{
	public class UnitUpgradeNpcResponse : Response
	{
		public PlayerNpcCharacter character;
				
		public UnitUpgradeNpcResponse ()
		{
		}
	}
}
