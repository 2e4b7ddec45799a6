/*
 * Ordinals run 0 to 8, and trigger_name_1 through trigger_name_3 occupy 2 to 4.
 */
namespace Game.MasterEntities
{
	public enum Enum_MEffectInfo
	{
		ID,
		effect_resource_name,
		trigger_name_1,
		trigger_name_2,
		trigger_name_3,
		sound_resource_name,
		trigger_names,
		offset,
		is_combination
	}
}
