/*
 * Ordinals 0 to 3 in declaration order, from ID to required_exp.
 */
namespace Game.MasterEntities
{
	public enum Enum_MNpcCharacterRequiredExp
	{
		ID,
		m_exp_pattern_id,
		character_level,
		required_exp
	}
}
