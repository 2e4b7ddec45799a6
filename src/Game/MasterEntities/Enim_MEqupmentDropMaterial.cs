/*
 * Ordinals 0 to 3, in order: ID, m_material_id, m_quest_id, description.
 */
namespace Game.MasterEntities
{
	public enum Enim_MEqupmentDropMaterial
	{
		ID,
		m_material_id,
		m_quest_id,
		description
	}
}
