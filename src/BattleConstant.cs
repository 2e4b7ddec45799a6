/// <summary>
/// Layout and timing of the order markers on the battle bar.
/// </summary>
public class BattleConstant
{
	/// <summary>
	/// Horizontal step from one marker to the next (the bar's slot gap).
	/// </summary>
	public const float BALL_MOVE_DELTA = BattleOrderBallManager.GAP;

	/// <summary>
	/// The leftmost x a queued marker may take (the bar's first slot).
	/// </summary>
	public const float BALL_LAST_POSITION = BattleOrderBallManager.START_POSITION;

	/// <summary>
	/// Seconds between the show-in of one marker slot and the next.
	/// </summary>
	public const float BALL_DELAY_TIME = 0.1f;
}
