/*
 * Five members, from ID = 0 through m_sword_skill_id = 4.
 */
namespace Game.MasterEntities
{
	public enum Enum_MNpcSwordSkillProficiency
	{
		ID,
		m_weapon_category_id,
		weapon_category_level,
		proficiency,
		m_sword_skill_id
	}
}
