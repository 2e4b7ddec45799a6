namespace Game.Scene.Tutorial
{
	/// <summary>
	/// Step of the my page tutorial overlay: the walkthrough that TutorialController.checkSecondStep
	/// picks, unit (1), item (2) or quest (3), points at its tile.
	/// </summary>
	public enum EmTutiorialMain
	{
		UnitList = 1,
		MypageFirst = 2,
		Quest = 3
	}
}
