/// <summary>
/// State of a slot in the battle order bar. NONE (0) is a slot nothing has been put in yet.
/// </summary>
public enum BattleOrderBallStatus
{
	NONE = 0,
	Empty,
	Fill,
	Full,
	FullAndMark,
	FullAndDrop,
	FullAndDead
}
