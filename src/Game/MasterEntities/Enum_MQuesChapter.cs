/*
 * Seven members numbered 0 to 6, with previous_chapter_id last at 6.
 */
namespace Game.MasterEntities
{
	public enum Enum_MQuesChapter
	{
		ID,
		chapter_order,
		name,
		description,
		m_parent_world_id,
		m_quest_chapter_group_id,
		previous_chapter_id
	}
}
