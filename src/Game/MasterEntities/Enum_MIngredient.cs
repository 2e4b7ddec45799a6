/*
 * Ordinals 0 to 4 in declaration order, ending with image_resource_name at 4.
 */
namespace Game.MasterEntities
{
	public enum Enum_MIngredient
	{
		ID,
		name,
		description,
		m_ingredient_rarity_id,
		image_resource_name
	}
}
