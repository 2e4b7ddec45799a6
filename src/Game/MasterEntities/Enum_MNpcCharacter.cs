/*
 * Twenty-four members numbered 0 to 23, with m_sound_id last at 23.
 */
namespace Game.MasterEntities
{
	public enum Enum_MNpcCharacter
	{
		ID,
		m_character_kind_id,
		m_exp_pattern_id,
		growth_type_id,
		m_weapon_category_id,
		m_elemental_id,
		/// <summary>
		/// Stat bounds alternate min then max, so hp_min is 6 and men_max is 15.
		/// </summary>
		hp_min,
		hp_max,
		str_min,
		str_max,
		vit_min,
		vit_max,
		int_min,
		int_max,
		men_min,
		men_max,
		m_unit_skill_1_id,
		m_unit_skill_2_id,
		m_unit_skill_3_id,
		character_join_message,
		character_message,
		cost,
		m_npc_character_type_id,
		m_sound_id
	}
}
