namespace Game.Scene.Quest
{
	/// <summary>
	/// Units of a remaining time, smallest first; the deadline label compares them by value.
	/// </summary>
	public enum TimeUnitScale
	{
		Minute = 0,
		Hour = 1,
		Day = 2
	}
}
