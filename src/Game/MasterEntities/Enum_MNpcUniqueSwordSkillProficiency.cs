/*
 * ID = 0, m_npc_character_id = 1, weapon_category_level = 2 and m_sword_skill_id = 3.
 */
namespace Game.MasterEntities
{
	public enum Enum_MNpcUniqueSwordSkillProficiency
	{
		ID,
		m_npc_character_id,
		weapon_category_level,
		m_sword_skill_id
	}
}
