/// <summary>
/// Three sizes of a battle order ball; Small is 0, then Normal, then Big.
/// </summary>
public enum BattleOrderBallSize
{
	Small,
	Normal,
	Big
}
