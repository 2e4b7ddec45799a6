/// <summary>
/// The action the tactics AI orders a character to take.
/// </summary>
public enum PlayerAICharacterFSM
{
	NONE,
	NORMAL_ATTACK,
	MISS = NORMAL_ATTACK,
	SWORD_SKILL,
	UNIT_SKILL
}
