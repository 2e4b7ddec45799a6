/*
 * Five members, from ID = 0 through special_attack_rate = 4.
 */
namespace Game.MasterEntities
{
	public enum Enum_MHunterQuestSpecialWeapon
	{
		ID,
		m_hunter_quest_id,
		m_weapon_generate_group_id,
		m_monster_id,
		special_attack_rate
	}
}
