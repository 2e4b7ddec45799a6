/*
 * Shows a response's reason text in a message popup with the given title and button callback.
 */
using Game.Api;
using Game.Api.Model;
using Game.Scene.Common;
using UnityEngine;

public class ShowFriendErrorMessage
{

	public static void Show(string PopupTitle,Response FriendApiErrorCode,MessagePopup.ButtonClickedCallback ErrorPopupCallback)
	{
		string message =FriendApiErrorCode.reason;
		SceneController.GetInstance().ShowMessagePopup(1, PopupTitle, message, ErrorPopupCallback, null);
	}
}
