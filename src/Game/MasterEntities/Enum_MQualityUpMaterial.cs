/*
 * Ordinals 0 to 4 in declaration order, with quality_up_type at 3.
 */
namespace Game.MasterEntities
{
	public enum Enum_MQualityUpMaterial
	{
		ID,
		name,
		description,
		quality_up_type,
		image_resource_name
	}
}
