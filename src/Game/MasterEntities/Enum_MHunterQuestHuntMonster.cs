/*
 * Ordinals 0 to 3 in declaration order, with required_hunt_num last at 3.
 */
namespace Game.MasterEntities
{
	public enum Enum_MHunterQuestHuntMonster
	{
		ID,
		m_hunter_quest_id,
		m_monster_id,
		required_hunt_num
	}
}
