/*
 * Values -1, 0 and 1 line up with Direction's Reverse, Toggle and Forward numbering.
 */
namespace AnimationOrTween
{
	public enum DisableCondition
	{
		DisableAfterReverse = -1,
		DoNotDisable,
		DisableAfterForward
	}
}
