/// <summary>
/// Seven target priorities; SYSTEM_DEFAULT, value 0, is the default, RANDOM is 6.
/// </summary>
public enum PlayerAICharacterTargetPriority
{
	SYSTEM_DEFAULT,
	LEFT_HP,
	LEVEL_GAP,
	ALL,
	SINGLE,
	AUTO,
	RANDOM
}
