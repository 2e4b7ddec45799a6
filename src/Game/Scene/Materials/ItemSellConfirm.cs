using UnityEngine;

namespace Game.Scene.Materials
{
	/// <summary>
	/// Confirm popup. It reports the pressed button through clickEvent; nothing happens if that is
	/// unset.
	/// </summary>
	public class ItemSellConfirm : MonoBehaviour {
		// to alert dialog 
		public delegate void ButtonClickedCallback(PopupButtonType buttonType);
		[HideInInspector]
		public ButtonClickedCallback clickEvent = null;
		
		// The dialog title
		public UILabel txtTitle;
		// The sell price
		public UILabel txtSellPrice;
		// The confirm message
		public UILabel confirmMsg;
	
		/// <summary>
		/// Start this instance.
		/// </summary>
		public void Start()
		{
			// The Android back button acts as cancel.
			NGUITools.AddMissingComponent<AndroidPopupBackCheck> (this.gameObject).EventTriggerDleCallback=OnBtnCancelClicked;
		}
		
		public void OnBtnCancelClicked()
		{
			if (null != this.clickEvent)
			{
				this.clickEvent(PopupButtonType.ButtonTypeCancel);
			}
		}
		
		public void OnBtnConfirmClicked()
		{
			if (null != this.clickEvent)
			{
				this.clickEvent(PopupButtonType.ButtonTypeConfirm);
			}
		}
	}
}
