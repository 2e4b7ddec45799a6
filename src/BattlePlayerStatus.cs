/// <summary>
/// Battle player state under the name the gunsight uses; the values of PlayerStatus.
/// </summary>
public class BattlePlayerStatus
{
	public const PlayerStatus InAlive = PlayerStatus.Alive;
}
