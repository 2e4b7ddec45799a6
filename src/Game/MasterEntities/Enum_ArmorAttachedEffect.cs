/*
 * Matches the accessory effect layout, with m_armor_id at ordinal 1.
 */
namespace Game.MasterEntities
{
	public enum Enum_ArmorAttachedEffect
	{
		ID,
		m_armor_id,
		name,
		description,
		m_attatched_effect_detail_id
	}
}
