/*
 * Shows a coin balance before and after a purchase: setValue fills both labels from each
 * argument's ToString, and the OK button or the Escape key closes the popup through
 * SceneController.
 */
using Game.Scene.Common;
using UnityEngine;

namespace Game.Scene.Shop
{
	public class PurchaseSuccessPopup : MonoBehaviour
	{
		public UILabel newCoin;
		public UILabel oldCoin;

		public void setValue(object oldCoin, object newCoin)
		{
			this.newCoin.text = newCoin.ToString();
			this.oldCoin.text = oldCoin.ToString();
		}

		public void OkBtnClicked()
		{
			SceneController.GetInstance().ClosePopup(false);
		}

		private void Update()
		{
			bool key = Input.GetKeyDown(KeyCode.Escape);
			if (key)
			{
				this.OkBtnClicked();
			}
		}
	}
}
