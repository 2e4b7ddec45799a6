/*
 * Six members, from ID = 0 through previous_chapter_group_id = 5.
 */
namespace Game.MasterEntities
{
	public enum Enum_MQuestChapterGroup
	{
		ID,
		chapter_group_order,
		name,
		description,
		chapter_group_story_id,
		previous_chapter_group_id
	}
}
