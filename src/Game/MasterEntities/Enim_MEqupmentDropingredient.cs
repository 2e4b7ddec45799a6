/*
 * Matches the material drop layout, but with m_ingredient_id at ordinal 1.
 */
namespace Game.MasterEntities
{
	public enum Enim_MEqupmentDropingredient
	{
		ID,
		m_ingredient_id,
		m_quest_id,
		description
	}
}
