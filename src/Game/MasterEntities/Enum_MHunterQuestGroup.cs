/*
 * Ten members numbered 0 to 9, ending with boss_bgm_resource_name at 9.
 */
namespace Game.MasterEntities
{
	public enum Enum_MHunterQuestGroup
	{
		ID,
		quest_group_order,
		is_enable,
		name,
		description,
		start_at,
		end_at,
		field_image_name,
		bgm_resource_name,
		boss_bgm_resource_name
	}
}
