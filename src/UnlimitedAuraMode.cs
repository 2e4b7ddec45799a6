/// <summary>
/// IDLE is 0 and therefore the default; ATTACK is 1 and HIDE is 2.
/// </summary>
public enum UnlimitedAuraMode
{
	IDLE,
	ATTACK,
	HIDE
}
