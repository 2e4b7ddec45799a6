namespace Game.Scene.Tutorial
{
	/// <summary>
	/// A screen of the second tutorial stage.
	/// </summary>
	public enum TutorialSecondPageType
	{
		UnitTop,
		UnitEnhanceBase,
		UnitEnhance,
		UnitComposeBase,
		UnitCompose,
		InventoryTop,
		Quest
	}
}
