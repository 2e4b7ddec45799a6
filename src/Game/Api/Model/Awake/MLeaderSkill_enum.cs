/*
 * ID = 0, name = 1 and description = 2, by declaration order.
 */
namespace Game.Api.Model.Awake
{
	public enum MLeaderSkill_enum
	{
		ID,
		name,
		description
	}
}
