/// <summary>
/// Steps of the boss battle page's opening effects, run in this order; the page moves to the
/// next value until none is left.
/// </summary>
public enum BossEffect
{
	NewMap = 0,
	AllClear = 1,
	Relock = 2,
	StageBonus = 3
}
