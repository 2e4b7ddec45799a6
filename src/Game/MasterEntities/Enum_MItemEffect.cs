/*
 * Twelve members numbered 0 to 11; is_revive is 6, and the three revived_ rates follow at 7 to 9.
 */
namespace Game.MasterEntities
{
	public enum Enum_MItemEffect
	{
		ID,
		description,
		effect_range,
		heal_rate,
		m_attached_effect_cure_target_id,
		m_attached_effect_detail_id,
		is_revive,
		revived_hp_rate,
		revived_sword_skill_point_rate,
		revived_unit_skill_point_rate,
		elemental_limit,
		effect_resource_name
	}
}
