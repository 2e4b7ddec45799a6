/*
 * Ordinals 0 to 2, in order: ID, required_awaked_num, max_weapon_category_level.
 */
namespace Game.Api.Model.Awake
{
	public enum MNpcCharacterAwakeSwordSkill_enum
	{
		ID,
		required_awaked_num,
		max_weapon_category_level
	}
}
