/*
 * Six members, from ID = 0 through previous_quest_group_id = 5.
 */
namespace Game.MasterEntities
{
	public enum Enum_MQuestGroup
	{
		ID,
		quest_group_order,
		name,
		description,
		m_quest_chapter_id,
		previous_quest_group_id
	}
}
