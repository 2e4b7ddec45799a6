/*
 * Thirty-one members numbered 0 to 30 by declaration order; ID is 0 and
 * sword_skill_voice_resource_name is 30, so inserting a member shifts every later value.
 */
namespace Game.MasterEntities
{
	public enum Enum_MMonster
	{
		ID,
		name,
		m_rarity_id,
		m_monster_type_id,
		m_elemental_id,
		hp,
		str,
		vit,
		intl,
		men,
		critical_hit_incidence_rate,
		m_monster_unit_skill_change_id_1,
		unit_skill_change_1_perform_rate,
		m_monster_unit_skill_change_id_2,
		unit_skill_change_2_perform_rate,
		m_unit_skill_id,
		unit_skill_perform_rate,
		size,
		avatar_resource_name,
		weapon_avatar_resource_name,
		motion_resource_name,
		attack_effect_resource_name,
		attack_sound_resource_name,
		disp_percent_rate,
		boss_type,
		attackside_effect_resource_name,
		/// <summary>
		/// The perform_num members sit at 26 and 27, apart from their skill change ids at 11 and
		/// 13.
		/// </summary>
		unit_skill_change_1_perform_num,
		unit_skill_change_2_perform_num,
		attack_distance_type,
		character_voice_resource_name,
		sword_skill_voice_resource_name
	}
}
