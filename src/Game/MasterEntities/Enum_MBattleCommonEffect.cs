/*
 * Two members: ID is 0 and effect_resource_name is 1.
 */
namespace Game.MasterEntities
{
	public enum Enum_MBattleCommonEffect
	{
		ID,
		effect_resource_name
	}
}
