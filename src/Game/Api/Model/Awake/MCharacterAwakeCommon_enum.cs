/*
 * ID, max_awaked_num and max_rarity_num take ordinals 0 through 2.
 */
namespace Game.Api.Model.Awake
{
	public enum MCharacterAwakeCommon_enum
	{
		ID,
		max_awaked_num,
		max_rarity_num
	}
}
