/*
 * Runs the popup shown when a quest cannot start for lack of AP. It compares the AP recovery price
 * with the player's coin balance, both read from the global sign-in response data. Start calls
 * SetGacha to fill the need and have labels and to show either a purchase path or a confirm path.
 * The purchase button checks the balance again: with no coin it closes the popup and opens the
 * purchase list once the product list arrives; otherwise it attaches a recovery component whose
 * callbacks show a result popup or the not-enough-AP popup. Two more buttons open text description
 * popups.
 */
using Game.BusinessEntities;
using Game.Scene;
using Game.Scene.Common;
using Game.Scene.Inventry;
using Game.Scene.Shop;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game.Scene.Quest
{
	public class QuestAPFailedDlg : MonoBehaviour
	{
		public GameObject ApFailed;

		public GameObject alertLabel;

		public GameObject paymentItemsBtn;

		public GameObject transactionItmesBtn;

		protected GameObject btnConfirm;

		protected GameObject btnPurchase;

		public void Start()
		{
			this.SetGacha();
			// AddMissingComponent reuses an existing back-check component if there is one, so the
			// Android back key always routes to CancelBtnClicked and closes this popup.
			NGUITools.AddMissingComponent<AndroidPopupBackCheck>(base.gameObject).EventTriggerDleCallback = new AndroidPopupBackCheck.EventTriggerDle(this.CancelBtnClicked);
		}

		public void SetGacha()
		{
			// The buttons are found by child name under this object; if a child is missing, the
			// .gameObject access throws before any label is filled.
			this.btnPurchase = this.gameObject.transform.FindChild("btnPurchase").gameObject;
			this.btnConfirm = this.gameObject.transform.FindChild("btnConfirm").gameObject;
			// The recovery price is formatted and inserted into the localized "need" template, and
			// the current coin balance fills the "have" label below.
			this.ApFailed.transform.FindChild("needLbl").gameObject.GetComponent<UILabel>().text = string.Format(Game.Language.LanguageJP.QuestPartyItemSelectAPFailedNeedCoin, TextFormatter.CommaSeperatedNumberFromInt(Game.GlobalData.PlayerData.playerSignInResponseData.constant_data.m_ap_recovery_continue_shop.ap_recovery_price));
			this.ApFailed.transform.FindChild("haveLbl").gameObject.GetComponent<UILabel>().text = TextFormatter.CommaSeperatedNumberFromInt(Game.GlobalData.PlayerData.playerSignInResponseData.player.coin);
			long coin = Game.GlobalData.PlayerData.playerSignInResponseData.player.coin;
			// Only the balance is tested, not the price: coin 0 shows the alert and purchase
			// button, while coin 1 or more hides them and shows confirm.
			if (1L > coin)
			{
				this.alertLabel.SetActive(true);
				this.btnPurchase.SetActive(true);
				this.btnConfirm.SetActive(false);
			}
			else
			{
				this.alertLabel.SetActive(false);
				this.btnPurchase.SetActive(false);
				this.btnConfirm.SetActive(true);
			}
		}

		public void CancelBtnClicked()
		{
			SceneController.GetInstance().ClosePopup(false);
		}

		public void onBtnPurchaseBtnClicked()
		{
			long coin = Game.GlobalData.PlayerData.playerSignInResponseData.player.coin;
			// The balance is read again at click time instead of relying on the buttons set up in
			// SetGacha.
			if (1L > coin)
			{
				// The popup is closed first; the purchase list is built later, inside the
				// callback, after the product list has been fetched.
				SceneController.GetInstance().ClosePopup(false);
				PaymentLogicManager.Instance().GetAllProduction(delegate(List<PaymentModel> payments)
				{
					SceneController.GetInstance().SetHeaderStyle(HeaderStyle.OnlyReturnStyle);
					GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("prefab/upgradePurchaseList"));
					UpgradePurchaseList component = gameObject.GetComponent<UpgradePurchaseList>();
					component.setList(payments);
					SceneController.GetInstance().PushPrefabWithName(gameObject, Game.Language.LanguageJP.ShopTopMenu_Purchase, false);
				});
			}
			else
			{
				// The recovery logic is attached to this popup's own object, and both delegates
				// are assigned before launch is set to true.
				BELRecoverHPLogic bELRecoverHPLogic = this.gameObject.AddComponent<BELRecoverHPLogic>();
				bELRecoverHPLogic.functionDel = new BELGeneralAPILogic.FunctionDel(this.GachaCallback);
				bELRecoverHPLogic.errorCallBack = new BELGeneralAPILogic.ErrorPopupCallBackFunc(this.RecoveryHpErrorCallBack);
				bELRecoverHPLogic.launch = true;
			}
		}

		private void RecoveryHpErrorCallBack()
		{
			BattleAPCheckManager.PresentNotEnoughAPPopup();
		}

		/// <summary>
		/// Closes the popup whether or not the recovery succeeded; on failure nothing more is shown
		/// here. On success it refreshes player data, then pushes a result popup with its footer
		/// panel hidden and status OK.
		/// </summary>
		public void GachaCallback(bool succeed, object obj)
		{
			SceneController.GetInstance().ClosePopup(false);
			if (succeed)
			{
				SceneController.GetInstance().UpdatePlayerData();
				GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("prefab/extensionResultPop"));
				gameObject.transform.FindChild("footPanel").gameObject.SetActive(false);
				HPRecoveryResultPopScript hPRecoveryResultPopScript = gameObject.AddComponent<HPRecoveryResultPopScript>();
				hPRecoveryResultPopScript.ExtensionStatus = ExtensionStatus.OK;
				SceneController.GetInstance().PushInWindowPopupAtLayer(gameObject, new Vector3(0f, 0f, 0f), new Vector3(1f, 1f, 1f), null, false);
			}
		}

		/// <summary>
		/// Closes the current popup, whichever button was pressed.
		/// </summary>
		public void ErrorPopupCallback(PopupButtonType buttonType)
		{
			SceneController.GetInstance().ClosePopup(false);
		}

		/// <summary>
		/// Opens a text popup with the payment-items title and body; onClickTransactionItemsBtn
		/// below does the same with the transaction-items texts.
		/// </summary>
		public void onClickPaymentItemsBtn()
		{
			GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("prefab/textDescriptionPop"));
			TextDecriptionPop component = gameObject.GetComponent<TextDecriptionPop>();
			component.descriptStr = Game.Language.LanguageJP.ShopPurchase_PaymentItems_Description_Body_android;
			component.titleStr = Game.Language.LanguageJP.ShopPurchase_PaymentItemsBtn_Second_Title;
			SceneController.GetInstance().PushInWindowPopupAtLayer(gameObject, new Vector3(0f, 0f, 0f), new Vector3(1f, 1f, 1f), null, false);
			SceneController.GetInstance().SetSelectdViewVisible(true);
		}

		public void onClickTransactionItemsBtn()
		{
			GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("prefab/textDescriptionPop"));
			TextDecriptionPop component = gameObject.GetComponent<TextDecriptionPop>();
			component.descriptStr = Game.Language.LanguageJP.ShopPurchase_TransactionItems_Description_Body_android;
			component.titleStr = Game.Language.LanguageJP.ShopPurchase_TransactionItemsBtn_Second_Title;
			SceneController.GetInstance().PushInWindowPopupAtLayer(gameObject, new Vector3(0f, 0f, 0f), new Vector3(1f, 1f, 1f), null, false);
			SceneController.GetInstance().SetSelectdViewVisible(true);
		}
	}
}
