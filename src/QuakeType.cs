/// <summary>
/// How a shake dies away.
/// </summary>
public enum QuakeType
{
	NORMAL,
	CURVE_DOWN,
	STRAIGHT_DOWN
}
