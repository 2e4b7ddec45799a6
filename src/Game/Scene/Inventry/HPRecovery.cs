/*
 * Confirmation popup for buying an HP refill with coins, labelled "AP" on screen. SetValue has to
 * run first: it binds the controls, stores the status and lays out the price, coin balance and
 * before/after HP. That stored status then decides what the OK handler does. When the status is
 * OK, a BELRecoverHPLogic component is launched, and its callback swaps this popup for a result
 * popup. When coins are short, the popup closes and the product list is fetched to open the
 * purchase screen.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Game.BusinessEntities;
using Game.Language;
using Game.Scene.Common;
using Game.Scene.Shop;

namespace Game.Scene.Inventry
{
	/// <summary>
	/// 継続確認のポップアップ.
	/// </summary>
	public class HPRecovery : BaseExtensionDetail
	{
		/// <summary>
		/// Set only by SetValue; OnBtnOKClicked branches on it, and any value other than OK or
		/// CoinNotEnough makes that handler do nothing.
		/// </summary>
		private ExtensionStatus hPRecoveryStatus;
		private bool isNeedPurchase = false;
		// Use this for initialization
		public void Start ()
		{
			// Makes the Android back key act like the cancel button, adding the component only if
			// it is absent.
			AndroidPopupBackCheck check= NGUITools.AddMissingComponent<AndroidPopupBackCheck>(gameObject);
			check.EventListenerDleCallback =new AndroidPopupBackCheck.EventListenerDle(OnBtnCancelClicked);

		}


		/// <summary>
		/// ポップアップの設定
		/// </summary>
		public void SetValue(ExtensionStatus hPRecoveryStatus)
		{
			// Must come before the text fields below are touched, since they are bound here.
			BindControl();
			this.hPRecoveryStatus = hPRecoveryStatus;
			txtNeedCount.text = Game.GlobalData.PlayerData.playerSignInResponseData.constant_data.m_ap_recovery_continue_shop.ap_recovery_price.ToString();

			// With too few coins, the purchase button replaces the OK button and the shortage
			// notice is shown.
			if (hPRecoveryStatus == ExtensionStatus.CoinNotEnough)
			{
				txtCoinNotEnough.gameObject.SetActive(true);
				btnPurchase.SetActive(true);
				btnOK.SetActive(false);

			}
			else
			{
				btnOK.SetActive(true);
				btnPurchase.SetActive(false);
				txtCoinNotEnough.gameObject.SetActive(false);
			}

			txtName.text = LanguageJP.PopupTitle_HPRecovery;
			txtDescription.text = LanguageJP.HPRecoveryDlg_TextDescription;

			txtExpandType.trueTypeFont = Resources.Load("Font/saofontregularv1", typeof(Font)) as Font;
			txtExpandType.fontSize = 30;
			txtExpandType.text = "AP";

			txtOwnCount.text = TextFormatter.CommaSeperatedNumberFromInt(GlobalData.PlayerData.playerSignInResponseData.player.coin);

			BEPlayerInfo playerInfo = BEPlayerInfoManager.GetPlayerInfo();

			// Hides the held count and separator and moves the before/arrow/after texts closer,
			// leaving a compact "before → after" row.
			txtHoldCount.gameObject.SetActive(false);
			txtlSplash.gameObject.SetActive(false);
			txtBeforeCount.transform.localPosition = new Vector3(70,0,0);
			arrow.transform.localPosition = new Vector3(100,0,0);
			txtAfterCount.transform.localPosition = new Vector3(130,0,0);

			txtBeforeCount.text =  (playerInfo.GetActualHP()).ToString(); 
			// The shown result adds maxHp to current HP, e.g. 20 current and 50 max shows 20 then
			// 70.
			txtAfterCount.text =  (playerInfo.GetActualHP() + playerInfo.maxHp).ToString(); 

		}

		#region implemented abstract members of BaseExtensionDetail
		public override void OnBtnOKClicked (GameObject button)
		{
			if(hPRecoveryStatus == ExtensionStatus.OK)
			{
				// The logic runs as a component on this popup once launch is set, and reports back
				// through OnRecoveryCallback.
				BELRecoverHPLogic bELRecoverHPLogic = gameObject.AddComponent<BELRecoverHPLogic>();
				bELRecoverHPLogic.functionDel = OnRecoveryCallback;
				bELRecoverHPLogic.launch = true;
			}
			else if(hPRecoveryStatus == ExtensionStatus.CoinNotEnough)
			{
				// Closes this popup before the product list arrives; the purchase screen is built
				// only inside the callback.
				SceneController.GetInstance().ClosePopup();
				
				PaymentLogicManager.Instance().GetAllProduction((List<PaymentModel> payments)=>{
					SceneController.GetInstance().SetHeaderStyle(HeaderStyle.OnlyReturnStyle);
					GameObject parent = (GameObject) GameObject.Instantiate(Resources.Load("prefab/upgradePurchaseList"));
					UpgradePurchaseList purchaseShopList = parent.GetComponent<UpgradePurchaseList>();
					purchaseShopList.setList(payments);
					SceneController.GetInstance().PushPrefabWithName(parent,LanguageJP.ShopTopMenu_Purchase);
					SceneController.GetInstance().SetSelectdViewVisible(false);

				});
			}
		}
		
		/// <summary>
		/// BELRecoverHPLogicのコールバック 回復成功のポップアップを開く(HPRecoveryResultPopScript)
		/// </summary>
		/// <param name='succeed'>
		/// Succeed.
		/// </param>
		/// <param name='obj'>
		/// Object.
		/// </param>
		public void OnRecoveryCallback(bool succeed, object obj)
		{
			// A failed recovery does nothing here, so this popup stays open.
			if(succeed)
			{
				SceneController.GetInstance().ClosePopup(false);
				SceneController.GetInstance().UpdatePlayerData();
				
				GameObject gob;
				gob = (GameObject)GameObject.Instantiate(Resources.Load("prefab/extensionResultPop"));
				
				// Hides the result prefab's footer, then marks the popup as a successful recovery
				// before pushing it.
				gob.transform.FindChild("footPanel").gameObject.SetActive(false);
				HPRecoveryResultPopScript go = gob.AddComponent<HPRecoveryResultPopScript>();
				go.ExtensionStatus =  ExtensionStatus.OK;
				SceneController.GetInstance().PushInWindowPopup(gob, new Vector3(0, 0, 0), new Vector3(1, 1, 1));
				
			}
			
		}
		/// <summary>
		/// スタミナ回復ボタン押下後のエラーポップアップ（戻る）のコールバック 
		/// ポップアップを閉じる
		/// </summary>
		/// <param name='buttonType'>
		/// Button type.
		/// </param>
		public void ErrorPopupCallback(PopupButtonType buttonType)
		{
			SceneController.GetInstance().ClosePopup();
		}
		
		/// <summary>
		/// AP回復で回復できなかった時に決済リストへのリンクボタン押下,リンクへ遷移
		/// </summary>
		/// <param name='button'>
		/// Button.
		/// </param>
		public void onClickPaymentItemsBtn(GameObject button)
		{
			// Opens a text popup with the payment-items explanation and makes the selected view
			// visible again.
			GameObject purchase_popup_item = (GameObject)GameObject.Instantiate(Resources.Load("prefab/textDescriptionPop"));
			TextDecriptionPop purchase_detail_info = purchase_popup_item.GetComponent<TextDecriptionPop>();
			purchase_detail_info.descriptStr =LanguageJP.ShopPurchase_PaymentItems_Description_Body_android;
			purchase_detail_info.titleStr = LanguageJP.ShopPurchase_PaymentItemsBtn_Second_Title;
			Game.Scene.Common.SceneController.GetInstance().PushInWindowPopup(purchase_popup_item, Vector3.zero, Vector3.one);
			Game.Scene.Common.SceneController.GetInstance().SetSelectdViewVisible(true);
		}
		
		/// <summary>
		/// AP回復で回復できなかった時に取引履歴へのリンクボタン押下,リンクへ遷移
		/// </summary>
		/// <param name='button'>
		/// Button.
		/// </param>
		public void onClickTransactionItemsBtn(GameObject button)
		{
			// Same as the payment-items handler but shows the transaction-history text.
			GameObject purchase_popup_item = (GameObject)GameObject.Instantiate(Resources.Load("prefab/textDescriptionPop"));
			TextDecriptionPop purchase_detail_info = purchase_popup_item.GetComponent<TextDecriptionPop>();
			purchase_detail_info.descriptStr = LanguageJP.ShopPurchase_TransactionItems_Description_Body_android;
			purchase_detail_info.titleStr = LanguageJP.ShopPurchase_TransactionItemsBtn_Second_Title;
			Game.Scene.Common.SceneController.GetInstance().PushInWindowPopup(purchase_popup_item, Vector3.zero, Vector3.one);
			Game.Scene.Common.SceneController.GetInstance().SetSelectdViewVisible(true);
		}
		#endregion
	}
}
