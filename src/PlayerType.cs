/// <summary>
/// Side of a battle player.
/// </summary>
public enum PlayerType
{
	Friend,
	Enemy
}
