/*
 * Response that carries one SwordSkill record, together with the SwordSkill class itself.
 * SwordSkill holds level, experience, intimacy, attack and defense stats, and the ids of the
 * linked character, weapon, armor and accessory.
 */
using Game.Api.Model.PlayerSignIn;

namespace Game.Api.Model
{
    public class ChangeSwordSkillResponse : Response
    {
        public SwordSkill sword_skill;
    }
	/// <summary>
	/// ソードスキルのデータ
	/// </summary>
	public class SwordSkill{
	
		public int limit_break_lv;

		public int exp;

		public object created_at;

		public int hp;

		public int m_sword_skill_id;

		public int flag;

		public int m_npc_character_id;

		public int intimacy;

		public int player_accessory_id;

		public int lv;

		public int sp_attack;

		public int ph_attack;

		public int player_armor_id;

		public object limit_break_time;

		public int player_weapon_id;

		public int ph_defense;

		public int id;

		public int sp_defense;

	}
}
