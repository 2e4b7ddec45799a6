/*
 * ID = 0, effect_resource_name = 1 and texture_resource_name = 2.
 */
namespace Game.MasterEntities
{
	public enum Enum_MEffectTextureReference
	{
		ID,
		effect_resource_name,
		texture_resource_name
	}
}
