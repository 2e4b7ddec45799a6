/*
 * Popup showing a title and message set by SetPopupStyle. Its button closes the current popup
 * through SceneController, then fires popupClickedEvent if one is assigned.
 */
using UnityEngine;

namespace Game.Scene.Common {
    public class AccountExceptionMsgPopup : MonoBehaviour {

        public UILabel popupTitle;
        public UILabel popupMessage;

        public delegate void ButtonClickedCallback();

        [HideInInspector]
        public ButtonClickedCallback popupClickedEvent = null;

        public void SetPopupStyle(string title, string message) {

            popupTitle.text = title;
            popupMessage.text = message;
        }

        public void OnBtnContactioClicked() {

            SceneController.GetInstance().ClosePopup();

            if (popupClickedEvent != null) {
                popupClickedEvent();
            }
        }
    }
}
