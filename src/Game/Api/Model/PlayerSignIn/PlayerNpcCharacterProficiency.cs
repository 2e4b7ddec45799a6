/*
 * Holds one NPC character's proficiency with a sword skill: the value, level, use count,
 * experience counters and level cap.
 */
namespace Game.Api.Model.PlayerSignIn
{
	public class PlayerNpcCharacterProficiency
	{
		public int id;
		public int player_npc_character_id;
		public double proficiency;
		public int _lv;
		public int use_num;
		public int _to_next_lv_exp;
		public int _now_lv_exp;
		public int _max_lv;
		public int m_sword_skill_id;
		
		
		public PlayerNpcCharacterProficiency ()
		{
		}
	}
}
