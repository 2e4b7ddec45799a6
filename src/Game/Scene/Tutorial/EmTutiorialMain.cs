namespace Game.Scene.Tutorial
{
	/// <summary>
	/// Step of the my page tutorial overlay.
	/// </summary>
	public enum EmTutiorialMain
	{
		MypageFirst,
		Quest,
		UnitList
	}
}
