namespace Game.Scene
{
	/// <summary>
	/// Button count of a message popup under the names some screens use; the same counts as
	/// PopupType.
	/// </summary>
	public class MessagePopupType
	{
		public const int OK = PopupType.PopupOK;
		public const int Ok = PopupType.PopupOK;
		public const int SINGLE_CHOICE = PopupType.PopupOK;
		public const int MessagePopupTypeDecide = PopupType.PopupTypeConfirm;
	}
}
