/*
 * Twelve members numbered 0 to 11; the stats hp through men take 4 to 8.
 */
namespace Game.MasterEntities
{
	public enum Enum_MHerogrowthPatternExperience
	{
		ID,
		m_hero_growth_pattern_id,
		hero_level,
		required_exp,
		hp,
		str,
		vit,
		intl,
		men,
		sword_skill_power_rate,
		cost,
		rarity_num
	}
}
