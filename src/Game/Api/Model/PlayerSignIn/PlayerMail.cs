/*
 * Holds one mail entry from the sign-in data: title, reward message, reward kind, rarity and
 * level, sender type, and new and bonus flags.
 */
namespace Game.Api.Model.PlayerSignIn
{
	public class PlayerMail
	{
		public int id;
		public string reward_message;
		public string title;
		public bool is_new;
		public object created_at;
		public int reward_type;
		public string image_resource_name;
		public int rarity_num; 
		public int m_weapon_category_id;
		public int m_elemental_id;
		public int reward_level;
		public int sender_type;
		public bool is_bonus;
		
		
		
		public PlayerMail ()
		{
		}
	}
}
