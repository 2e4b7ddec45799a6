namespace Game.Scene
{
	/// <summary>
	/// The button a popup reports to its callback.
	/// </summary>
	public enum PopupButtonType
	{
		ButtonTypeConfirm,
		ButtonTypeCancel,
		ButtonTypeOK
	}
}
