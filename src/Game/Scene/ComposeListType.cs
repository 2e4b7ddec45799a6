namespace Game.Scene
{
	/// <summary>
	/// Which list an item cell belongs to: the owned items or the package being put together.
	/// </summary>
	public enum ComposeListType
	{
		Inventry,
		Package
	}
}
