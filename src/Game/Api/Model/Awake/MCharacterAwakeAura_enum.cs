/*
 * ID, awaked_num and resource_name take ordinals 0, 1 and 2.
 */
namespace Game.Api.Model.Awake
{
	public enum MCharacterAwakeAura_enum
	{
		ID,
		awaked_num,
		resource_name
	}
}
