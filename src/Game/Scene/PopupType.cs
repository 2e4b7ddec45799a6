namespace Game.Scene
{
	/// <summary>
	/// Button count of a message popup, as SceneController.ShowMessagePopup takes it: one OK
	/// button, or confirm and cancel.
	/// </summary>
	public class PopupType
	{
		public const int PopupOK = 1;
		public const int ONE_BUTTON_OPERATION = 1;
		public const int TopLabelAndBottomOneButton = 1;
		public const int PopupButtonType = 2;
		public const int PopupTypeConfirm = 2;
	}
}
