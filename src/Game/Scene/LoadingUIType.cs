namespace Game.Scene
{
	/// <summary>
	/// Button count of a message popup; the same counts as PopupType.
	/// </summary>
	public class LoadingUIType
	{
		public const int TypeTwoButton = PopupType.PopupTypeConfirm;
	}
}
