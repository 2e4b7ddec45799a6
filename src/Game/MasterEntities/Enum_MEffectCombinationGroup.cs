/*
 * Eleven members numbered 0 to 10 in declaration order; effect_info_id, the last, is 10.
 */
namespace Game.MasterEntities
{
	public enum Enum_MEffectCombinationGroup
	{
		ID,
		effect_combination_group_id,
		effect_resource_name,
		delay_time,
		offset,
		scale,
		file_name,
		color,
		shader,
		color_mix_rate,
		effect_info_id
	}
}
