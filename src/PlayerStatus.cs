/// <summary>
/// Life state of a battle player. A player starts alive (0) and is only ever set to Alive,
/// Dying or Dead; the battle screens read the living state under the names ready, Normal,
/// Fighting and PlayerControl, so those share its value.
/// </summary>
public enum PlayerStatus
{
	Alive = 0,
	Dying = 1,
	Dead = 2,
	ready = Alive,
	Normal = Alive,
	Fighting = Alive,
	PlayerControl = Alive
}
