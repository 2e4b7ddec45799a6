/// <summary>
/// Index of a part of a duel order ball in its parts array.
/// </summary>
public enum DuelOrderBallParts
{
	Empty = 0,
	ElementCombo = 1,
	Destroy = 2,
	SwordSkillEffect = 3,
	UnitSkillEffect = 4
}
