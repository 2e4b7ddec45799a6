/// <summary>
/// Heal-priority modes numbered 0 to 3; NONE, value 0, is the default.
/// </summary>
public enum PlayerAIHealPriority
{
	NONE,
	FLAT,
	LOW_POWER,
	HIGH_POWER
}
