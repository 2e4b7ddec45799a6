/*
 * Counts how many of one quest key item the player holds.
 */
namespace Game.Api.Model.PlayerSignIn
{
	public class PlayerQuestkeyItem
	{
		public object created_at;
		public int amount;
		public int m_quest_key_item_id;
		public int id;
		
		
		public PlayerQuestkeyItem ()
		{
		}
	}
}
