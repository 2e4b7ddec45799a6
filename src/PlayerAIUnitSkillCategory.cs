/// <summary>
/// What a unit skill does, as the tactics AI sorts it.
/// </summary>
public enum PlayerAIUnitSkillCategory
{
	NONE,
	HEAL,
	BUFF,
	DEBUFF,
	ATTACK,
	UNCATEGORIZED
}
