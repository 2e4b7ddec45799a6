namespace Game.Scene
{
	/// <summary>
	/// Whether an expansion (or recovery) can be bought, and the result shown after it.
	/// </summary>
	public enum ExtensionStatus
	{
		OK,
		CoinNotEnough,
		AlreadyMAX,
		OKResult
	}
}
