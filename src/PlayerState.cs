/// <summary>
/// Battle player state under the name BattleFighting uses; the values of PlayerStatus.
/// </summary>
public class PlayerState
{
	public const PlayerStatus ALIVE = PlayerStatus.Alive;
}
