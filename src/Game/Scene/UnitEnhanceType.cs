/*
 * Unit operations, valued 0, 1 and 2 in the order listed.
 */
namespace Game.Scene
{
	public enum UnitEnhanceType
	{
		Enhance,
		LimitBreak,
		Compose
	}
}
