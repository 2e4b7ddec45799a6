/*
 * Carries a type code and a master record ID from the sign-in data.
 */
namespace Game.Api.Model.PlayerSignIn
{
	public class PlayerNewInfo
	{
		public int type;
		public int master_id;
		
		
		public PlayerNewInfo ()
		{
		}
	}
}
