/*
 * Shows a gacha confirmation popup whose action leads to the currency purchase list rather than to
 * a draw. SetGacha fills the same entity-driven texts as the draw confirm popup, plus a separate
 * discount label. PurchaseBtnClicked closes the popup, asks PaymentLogicManager for all products,
 * and pushes an upgradePurchaseList prefab from the callback.
 */
using System.Collections.Generic;
using UnityEngine;
using Game.BusinessEntities;
using Game.Scene.Common;
using Game.Api.Model.PlayerSignIn;
using Game.Scene.Shop;
using LitJson;
using Game.Api;
using Game.Language;
using Game.GlobalData;

namespace Game.Scene.Shop
{
	public class RareGachaFailedConfirmPopup : MoveAble
	{
		public GameObject rareGacha;
		public GameObject purchaseBtn;
		public UILabel title;
		/// <summary>
		/// Extra label for the daily discount text, which SetGacha shows or hides.
		/// </summary>
		public UILabel firstgachalabel;
		BELGachaEntity gachaData;
		private int choseGachaIndex;
		public void Start()
		{
			AddMoveEventHandler ();
			AndroidPopupBackCheck obj1x = NGUITools.AddMissingComponent<AndroidPopupBackCheck> (gameObject);
			obj1x.EventTriggerDleCallback = CancelBtnClicked;
		}
		public override void AddMoveEventHandler ()
		{
			SceneController.GetInstance().onMoveInComplete += ViewMoveInComplete;
		}
		
		public override void RemoveMoveEventHandler ()
		{
			SceneController.GetInstance().onMoveInComplete -= ViewMoveInComplete;
		}

		public void ViewMoveInComplete(GameObject go)
		{
			// The move-in event is shared by all views, so only this popup's own arrival triggers
			// the tutorial step.
			if(go!=gameObject)
			{
				return;
			}
			Tutorial.TutorialController.isTutorialerMain(Tutorial.TutorialPageType.GachaConfirm);
		}

		
		public void SetGacha(BELGachaEntity value, int choseGachaIndex)	// ガチャ情報をセットし、ラベルに反映する
		{ 
			this.choseGachaIndex = choseGachaIndex;
			gachaData = value;
			if (gachaData != null)	// ガチャ情報がnullでないか
			{
				rareGacha.transform.FindChild("bottom").gameObject.transform.FindChild("right").GetComponent<UILabel>().text = "[ffcc00]"+ TextFormatter.CommaSeperatedNumberFromInt(GlobalData.PlayerData.playerSignInResponseData.player.coin)+"[-]";
				rareGacha.transform.FindChild("message1").gameObject.GetComponent<UILabel>().text = TextFormatter.ReplaceDlgText(gachaData.gacha_info[this.choseGachaIndex].gacha_dialog_text);
				 // message2 is first set to the single-draw price text for any index. The branches
				 // below then keep it (index 0) or replace it with the "_11" text.
				 rareGacha.transform.FindChild("message2").gameObject.GetComponent<UILabel>().text = string.Format(LanguageJP.Gacha_RareGacha_confirm_text, gachaData.gacha_info[this.choseGachaIndex].price);
				
				if(choseGachaIndex == 0)
				{
					rareGacha.transform.FindChild("message2").gameObject.GetComponent<UILabel>().text = string.Format( LanguageJP.Gacha_RareGacha_confirm_text, gachaData.gacha_info[this.choseGachaIndex].price);
	
					title.text = LanguageJP.Gacha_RareGacha_confirm_title;
					// The first entry with execute_count_limit 1 decides the discount label: it is
					// shown in bold yellow when is_daily_discount is 1 and hidden otherwise. If no
					// entry has that limit, the label's active state is left as it was.
					for(int i = 0; i < gachaData.gacha_info.Count; i++)
					{
						if(gachaData.gacha_info[i].execute_count_limit == 1)
						{
							if(gachaData.gacha_info[i].is_daily_discount == 1)
							{
								firstgachalabel.gameObject.SetActive(true);
								firstgachalabel.color = new Color(1,1,0,1);
								firstgachalabel.fontStyle = FontStyle.Bold;
								// The discount text uses the price of the chosen entry, not of the
								// matched one. For example, a match at i = 2 still shows entry 0's
								// price.
								firstgachalabel.text = string.Format(LanguageJP.Gacha_RareGacha_confirm_text_discount, gachaData.gacha_info[this.choseGachaIndex].price);
							}else
							{
								firstgachalabel.gameObject.SetActive(false);
							}
							break;
						}
					}
				}else
				{
					firstgachalabel.gameObject.SetActive(false);
					rareGacha.transform.FindChild("message2").gameObject.GetComponent<UILabel>().text = string.Format(LanguageJP.Gacha_RareGacha_confirm_text_11,gachaData.gacha_info[this.choseGachaIndex].price);					title.text = LanguageJP.Gacha_RareGacha_confirm_title_11;
				}
			}
		}
		
		// 戻る
		public void CancelBtnClicked()
		{
			// Closes the popup. Start also wires this to the device back key.
			SceneController.GetInstance().ClosePopup(false);
		}
		
		public void PurchaseBtnClicked()
		{
			
			// The popup is closed before the product request starts, so the purchase list is
			// pushed from the callback after this popup is gone.
			SceneController.GetInstance().ClosePopup(false);	// サブメニューポップアップを閉じる
			
			PaymentLogicManager.Instance().GetAllProduction(((List<PaymentModel> payments)=>
			                                                 {
				GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("prefab/upgradePurchaseList"));
				UpgradePurchaseList upList = go.GetComponent<UpgradePurchaseList>();
				upList.setList(payments);
				SceneController.GetInstance().PushPrefabWithName(go, LanguageJP.ShopTopMenu_Purchase, false);
			}));
		}

		public void PaymentItemsBtnClicked()
		{
			onClickPaymentItemsBtn();
		}
		
		public void TransactionItmesBtnClicked()
		{
			onClickTransactionItemsBtn();
			
		}
		
		//所持石の説明をクリックするとき
		public void onClickPaymentItemsBtn()
		{
			// Each help handler builds a new textDescriptionPop, pushes it in-window, then calls
			// SetSelectdViewVisible(true).
			GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("prefab/textDescriptionPop"));
			TextDecriptionPop descript = go.GetComponent<TextDecriptionPop>();
			descript.descriptStr = LanguageJP.ShopPurchase_PaymentItems_Description_Body_android;
			descript.titleStr = LanguageJP.ShopPurchase_PaymentItemsBtn_Second_Title;
			
			SceneController.GetInstance().PushInWindowPopup(go, new Vector3(0,0,0), new Vector3(1,1,1), null,false);
			SceneController.GetInstance ().SetSelectdViewVisible (true);
		}
		
		//取引の説明をクリックするとき
		public void onClickTransactionItemsBtn()
		{
			GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("prefab/textDescriptionPop"));
			TextDecriptionPop descript = go.GetComponent<TextDecriptionPop>();
			descript.descriptStr = LanguageJP.ShopPurchase_TransactionItems_Description_Body_android;
			descript.titleStr = LanguageJP.ShopPurchase_TransactionItemsBtn_Second_Title;
			
			SceneController.GetInstance().PushInWindowPopup(go, new Vector3(0,0,0), new Vector3(1,1,1), null,false);
			SceneController.GetInstance().SetSelectdViewVisible(true);
		}
	}
}
