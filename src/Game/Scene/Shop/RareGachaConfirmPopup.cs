/*
 * Shows a confirmation popup for a coin-priced gacha draw. On confirm it runs the draw and opens
 * the result screen. SetGacha must run before ConfirmBtnClicked, because it stores the entity and
 * index that the request and GachaCallback later read. Confirming either passes tutorial result
 * data straight to GachaCallback or configures a BELGachaRequestLogic that calls back into it. The
 * callback closes the popup, updates the shared entity's gacha_info and having_num, and pushes the
 * GachaResult prefab.
 */
using System;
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
	public class RareGachaConfirmPopup : MoveAble
	{
		public GameObject rareGacha;
		public GameObject confirmBtn;
		public UILabel title;
		/// <summary>
		/// Index into gachaData.gacha_info chosen by the caller. 0 selects the single-draw texts
		/// and title, and any other value selects the "_11" variants.
		/// </summary>
		private int choseGachaIndex;
		BELGachaEntity gachaData;
		
		public void Start()
		{
			AddMoveEventHandler ();
			// AddMissingComponent reuses an existing back-key checker. Its callback points at
			// CancelBtnClicked, so the device back key closes the popup just as the cancel button
			// does.
			var obj1x = NGUITools.AddMissingComponent<AndroidPopupBackCheck> (gameObject);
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
			// onMoveInComplete is raised for every view, so only this popup's own arrival triggers
			// the tutorial step for the confirm page.
			if(go!=gameObject)
			{
				return;
			}
			Tutorial.TutorialController.isTutorialerMain(Tutorial.TutorialPageType.GachaConfirm);
		}
		
		public void SetGacha(BELGachaEntity value, int choseGachaIndex)
		{
			this.choseGachaIndex = choseGachaIndex;
			gachaData = value;
			if (gachaData != null)
			{
				rareGacha.transform.FindChild("free").gameObject.SetActive(false);
				rareGacha.transform.FindChild("bottom").gameObject.SetActive(true);
				rareGacha.transform.FindChild("message2").gameObject.SetActive(true);
				// The balance is the coin count from sign-in data, comma formatted and wrapped in
				// NGUI colour markup.
				rareGacha.transform.FindChild("bottom").gameObject.transform.FindChild("right").GetComponent<UILabel>().text = "[ffcc00]"+ TextFormatter.CommaSeperatedNumberFromInt(GlobalData.PlayerData.playerSignInResponseData.player.coin)+"[-]";
				
				if(this.choseGachaIndex == 0)
				{
					// Only the first entry with execute_count_limit 1 decides the message style,
					// and the break stops there. If no entry matches, message2 keeps its previous
					// text. Example: entries [limit 0, limit 1 with is_daily_discount 1] stop at i
					// = 1 and give the yellow bold discount text, with the price taken from entry
					// 0.
					for(int i = 0; i < gachaData.gacha_info.Count; i++)
					{
						if(gachaData.gacha_info[i].execute_count_limit == 1)
						{
							if(gachaData.gacha_info[i].is_daily_discount == 1)
							{
								rareGacha.transform.FindChild("message2").gameObject.GetComponent<UILabel>().color = new Color(1,1,0,1);
								rareGacha.transform.FindChild("message2").gameObject.GetComponent<UILabel>().fontStyle = FontStyle.Bold;
								rareGacha.transform.FindChild("message2").gameObject.GetComponent<UILabel>().text = string.Format(LanguageJP.Gacha_RareGacha_confirm_text_discount, gachaData.gacha_info[this.choseGachaIndex].price);
							}else
							{
								rareGacha.transform.FindChild("message2").gameObject.GetComponent<UILabel>().text = string.Format(LanguageJP.Gacha_RareGacha_confirm_text, gachaData.gacha_info[this.choseGachaIndex].price);
							}
							break;
						}
					}
					title.text = LanguageJP.Gacha_RareGacha_confirm_title;
				}else
				{
					rareGacha.transform.FindChild("message2").gameObject.GetComponent<UILabel>().text = string.Format(LanguageJP.Gacha_RareGacha_confirm_text_11, gachaData.gacha_info[this.choseGachaIndex].price);
					title.text = LanguageJP.Gacha_RareGacha_confirm_title_11;
				}

				rareGacha.transform.FindChild("message1").gameObject.GetComponent<UILabel>().text = TextFormatter.ReplaceDlgText(gachaData.gacha_info[this.choseGachaIndex].gacha_dialog_text);
			}
		}
		
		// 戻る
		public void CancelBtnClicked()
		{
			SceneController.GetInstance().ClosePopup(false);
		}

		public void ConfirmBtnClicked()
		{

			// Tutorial players never reach the server request. The preloaded tutorial result is
			// passed to GachaCallback as a successful draw.
			if(Game.Scene.Tutorial.TutorialController.getInstance().isTutorialPlayer()){
				GachaCallback(true,Tutorial.TutorialDataLoader.GetGachaResult());	//チュートリアル

			}else{
				
				// An attached request component is reused, so repeated taps reconfigure one
				// instance. launch is assigned only after the callback, entity, index and count
				// are filled in.
				var obj = gameObject.GetComponent<BELGachaRequestLogic>();
				if(obj == null)
				{
					obj = gameObject.AddComponent<BELGachaRequestLogic>();
				}
				
				
				obj.functionDel = GachaCallback;
				obj.gachaEntity = gachaData;
				obj.gachaIndex = choseGachaIndex;
				obj.count = 1;
				obj.launch = true;

			}
		}


		public void GachaCallback(bool succeed, object obj)
		{
			// The popup closes before the outcome is checked, so a failed draw also closes it and
			// nothing else is shown.
			SceneController.GetInstance().ClosePopup(false);
			
			
			if(succeed == true)
			{
				GameObject.Find("gachaView").GetComponent<GachaPage>().SetIsFromFooter(false);
				
				BELGachaRequestReturnObject returnObj = obj as BELGachaRequestReturnObject;
				List<BEPlayerCharacterInfo> newCharacters = returnObj.character;
				List<PlayerMail> newBonuses = returnObj.result_bonus;
				
				// For tutorial players gacha_info is left as is. Otherwise, a missing or empty
				// list in the reply disables every existing entry, and a non-empty list replaces
				// it.
				if(Tutorial.TutorialController.getInstance().isTutorialPlayer()){
					//do nothing. 

				}else if(returnObj.gacha_info == null || returnObj.gacha_info.Count == 0)
				{
					for(int i = 0; i < gachaData.gacha_info.Count; i++)
					{
						gachaData.gacha_info[i].is_enable = false;
					}
				}else
				{
					gachaData.gacha_info = returnObj.gacha_info;
				}
				
				GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("prefab/GachaResult"));
				go.name = "GachaResult";
				GachaResult gachaResultScript = go.GetComponent<GachaResult>();
				gachaResultScript.characters = newCharacters;
				gachaResultScript.bonuses = newBonuses;				
				SceneController.GetInstance().PushPrefabWithName(go, String.Empty, false);

				gachaData.having_num = BEPlayerInfoManager.GetPlayerInfo(false).coin;

			}
		}
		
		public void ErrorPopupCallback(PopupButtonType buttonType)
		{
			SceneController.GetInstance().ClosePopup(false);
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
			// Both help handlers build a fresh textDescriptionPop and push it in-window. They
			// differ only in the title and body strings.
			GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("prefab/textDescriptionPop"));
			TextDecriptionPop descript = go.GetComponent<TextDecriptionPop>();
			descript.descriptStr = LanguageJP.ShopPurchase_PaymentItems_Description_Body_android;
			descript.titleStr = LanguageJP.ShopPurchase_PaymentItemsBtn_Second_Title;
			
			SceneController.GetInstance().PushInWindowPopup(go, new Vector3(0,0,0), new Vector3(1,1,1), null,false);
			SceneController.GetInstance().SetSelectdViewVisible(true);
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
