/// <summary>
/// Five battle styles numbered from 0: NO_SKILL 0 through ANTI_BOSS 4.
/// </summary>
public enum PlayerAIBattleStyle
{
	NO_SKILL,
	BALANCED,
	OFFENSIVE,
	CONTROL,
	ANTI_BOSS
}
