/// <summary>
/// A single heal level, MEDIUM, whose value 0 is the default.
/// </summary>
public enum PlayerAIHealMinimumLevel
{
	MEDIUM
}
