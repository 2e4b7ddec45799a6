/*
 * Links a guest player ID to the time of the latest quest clear.
 */
namespace Game.Api.Model.PlayerSignIn
{
	public class PlayerQuestGuest
	{
		public object ques_clear_latestime;
		public int id;
		public int guest_player_id;
		
		public PlayerQuestGuest ()
		{
		}
	}
}
