/*
 * ID = 0, new_effect_resource_name = 1 and m_effect_combination_group_id = 2.
 */
namespace Game.MasterEntities
{
	public enum Enum_MEffectCombination
	{
		ID,
		new_effect_resource_name,
		m_effect_combination_group_id
	}
}
