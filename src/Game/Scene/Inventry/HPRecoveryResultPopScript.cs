/*
 * Shows the result of an HP recovery attempt in the shared extension popup layout. It also has two
 * buttons that each open a text description popup. The ExtensionStatus setter does all the
 * filling: it binds the base labels, hides the count fields, and shows one HP figure whose text
 * and colour depend on the status. Start routes the Android back key to the OK handler.
 */
using UnityEngine;
using Game.Network;
using Game.Scene;
using Game.BusinessEntities;
using Game.Scene.Common;
using Game.Language;


namespace Game.Scene.Inventry
{
	public class HPRecoveryResultPopScript : BaseExtensionPopScript
	{
		/// <summary>
		/// The status passed in through the setter; it picks the description and the HP figure.
		/// </summary>
		private ExtensionStatus hPRecoveryStatus;

		// Use this for initialization
		public void Start () {
			base.Start ();
			NGUITools.AddMissingComponent<AndroidPopupBackCheck>(this.gameObject).EventListenerDleCallback = OnBtnOKClicked;
		}
		
		public ExtensionStatus ExtensionStatus{
			set{
				// Binds the inherited label references before they are changed.
				this.BindControl();
				this.hPRecoveryStatus = value;
				// Loads the font from Resources each time the setter runs and sets the type label
				// to the fixed text "AP".
				lblType.trueTypeFont = (Font)Resources.Load ("Font/saofontregularv1");
				lblType.fontSize = 30;
				lblType.text = "AP";
				lblTitle.text = LanguageJP.PopupTitle_HPRecovery;
				BEPlayerInfo playerInfo = BEPlayerInfoManager.GetPlayerInfo ();
				// Only the after label stays visible; it moves into the space the hidden count
				// labels leave.
				lblHoldCount.gameObject.SetActive (false);
				lblslash.gameObject.SetActive (false);
				lblBeforeCount.gameObject.SetActive (false);
				arrow.gameObject.SetActive (false);
				lblAfterCount.gameObject.SetActive (true);
				lblAfterCount.transform.localPosition = new Vector3 (87, 0, 0);

				if (hPRecoveryStatus == ExtensionStatus.AlreadyMAX) {
					lblDescription.text = string.Format (LanguageJP.HPRecoveryResultPopDesAlreadyMax, LanguageJP.HP);
					lblAfterCount.color = new Color (237 / 255F, 34 / 255F, 100 / 255F);
					// At max, shows the larger of actual HP and maxHp. For example, 120 against a
					// maxHp of 100 shows 120, while 80 shows 100.
					if (playerInfo.GetActualHP () > playerInfo.maxHp) {
						lblAfterCount.text = playerInfo.GetActualHP ().ToString ();
					} else {
						lblAfterCount.text = playerInfo.maxHp.ToString ();
					}
				} else if (hPRecoveryStatus == ExtensionStatus.OKResult) {
					lblDescription.text = LanguageJP.HPRecoveryResultPopDesOkResult;
					// After a successful recovery, the current actual HP is shown in cyan.
					lblAfterCount.text = playerInfo.GetActualHP ().ToString ();
					lblAfterCount.color = new Color (0 / 255F, 255 / 255F, 234 / 255F);
				}
			}
		}



		/// <summary>
		/// 支払いアイテムについてボタンのタップイベント 
		/// </summary>
		/// <param name="button">Button.</param>
		public void onClickPaymentItemsBtn(GameObject button)
		{

			// The two button handlers build the description popup the same way and differ only in
			// their body and title strings.
			var popup = (GameObject)GameObject.Instantiate(Resources.Load("prefab/textDescriptionPop"));
			var textDecriptionPop = popup.GetComponent<Game.Scene.Common.TextDecriptionPop>();
			textDecriptionPop.descriptStr = LanguageJP.ShopPurchase_PaymentItems_Description_Body_android;
			textDecriptionPop.titleStr = LanguageJP.ShopPurchase_PaymentItemsBtn_Second_Title;
			// The popup is pushed at the origin at unit scale, and the selected view is then made
			// visible.
			SceneController.GetInstance().PushInWindowPopup(popup, new Vector3(0f, 0f, 0f), new Vector3(1f, 1f, 1f));
			SceneController.GetInstance().SetSelectdViewVisible(true);
		}
		
		/// <summary>
		/// 受け取りアイテムについてボタンのタップイベント 
		/// </summary>
		/// <param name="button">Button.</param>
		public void onClickTransactionItemsBtn(GameObject button)
		{

			var popup = (GameObject)GameObject.Instantiate(Resources.Load("prefab/textDescriptionPop"));
			var textDecriptionPop = popup.GetComponent<Game.Scene.Common.TextDecriptionPop>();
			textDecriptionPop.descriptStr = LanguageJP.ShopPurchase_TransactionItems_Description_Body_android;
			textDecriptionPop.titleStr = LanguageJP.ShopPurchase_TransactionItemsBtn_Second_Title;
			SceneController.GetInstance().PushInWindowPopup(popup, new Vector3(0f, 0f, 0f), new Vector3(1f, 1f, 1f));
			SceneController.GetInstance().SetSelectdViewVisible(true);
		}
		
	}
}
