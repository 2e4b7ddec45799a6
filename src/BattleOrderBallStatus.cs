/// <summary>
/// State of a slot in the battle order bar. NONE and Empty (0) are a slot nothing has been put in yet.
/// </summary>
public enum BattleOrderBallStatus
{
	NONE = 0,
	Empty = NONE,
	Fill,
	Full,
	FullAndMark,
	FullAndDrop,
	FullAndDead
}
