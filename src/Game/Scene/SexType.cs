namespace Game.Scene
{
	/// <summary>
	/// Sex an item is limited to (its sexType): 1 and 2 are the character sexes, 0 is either.
	/// </summary>
	public enum SexType
	{
		SexType_All = 0
	}
}
