namespace Game.Scene.Tutorial
{
	/// <summary>
	/// Way the tutorial pointer points. The pointer is turned 90 degrees per step of the value,
	/// so Down (0) is the image as drawn and Up (2) is it turned half round.
	/// </summary>
	public enum TutorialDirection
	{
		Down = 0,
		Up = 2
	}
}
