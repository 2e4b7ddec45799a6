/// <summary>
/// A ball colour is an element ID: 0 is an empty slot, 1 to 3 are the three colours that beat
/// each other in turn, and 4 is the element outside the cycle.
/// </summary>
public enum BallColor
{
	NONE = 0,
	OTHERS = 4
}
