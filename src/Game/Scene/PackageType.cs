namespace Game.Scene
{
	/// <summary>
	/// Which storage is full, for the package full popup.
	/// </summary>
	public enum PackageType
	{
		Character,
		Equipment,
		Meterial,
		Item
	}
}
