/*
 * Ordinals run 0 to 5, with is_key at 4, just before image_resource_name.
 */
namespace Game.MasterEntities
{
	public enum Enum_MMaterial
	{
		ID,
		name,
		description,
		m_material_rarity_id,
		is_key,
		image_resource_name
	}
}
