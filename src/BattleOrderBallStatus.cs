/// <summary>
/// State of a slot in the battle order bar. NONE, Empty and Fill (0) are a slot nothing has been put
/// in yet, which a friend's turn fills.
/// </summary>
public enum BattleOrderBallStatus
{
	NONE = 0,
	Empty = NONE,
	Fill = NONE,
	Full,
	FullAndMark,
	FullAndDrop,
	FullAndDead
}
