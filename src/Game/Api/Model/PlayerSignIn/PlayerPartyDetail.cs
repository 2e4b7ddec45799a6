/*
 * Places one character in a party at a slot position, tagged with a type code.
 */
namespace Game.Api.Model.PlayerSignIn
{
	public class PlayerPartyDetail
	{

		public int id;
		public object created_at;
		public int character_id;
		public int player_party_id;
		public int type;
		public int position;
		
		public PlayerPartyDetail ()
		{
		}
	}
}
