namespace Game.Scene.Tutorial
{
	/// <summary>
	/// Speaker of a tutorial dialog line; picks the name plate shown above the text.
	/// </summary>
	public enum TutorialUser
	{
		Asuna,
		Kirito,
		Galdetra
	}
}
