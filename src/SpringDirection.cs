/// <summary>
/// Up = 0, Down = 1, Left = 2 and Right = 3, in declaration order.
/// </summary>
public enum SpringDirection
{
	Up,
	Down,
	Left,
	Right
}
