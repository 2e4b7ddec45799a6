/*
 * Shows a confirmation popup for a gacha paid with friend points or tickets, then runs the draw
 * and opens the result screen. SetGacha stores the entity and index and fills the labels. It
 * switches to ticket texts and the ticket balance when the entity type is "ticket".
 * ConfirmBtnClicked configures a BELGachaRequestLogic with GachaCallback. That callback closes the
 * popup, updates the shared entity's gacha_info and having_num, and pushes GachaResult.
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
	public class SingleGachaConfirmPopup : MonoBehaviour
	{
		public UILabel usePointLabel;		//ガチャを引くのに必要なポイント
		public UILabel havePointLabel;		//現在の所持ポイント
		public GameObject confirmeLabel;	// 確認ボタンのラベル
		
		BELGachaEntity gachaData;
		public GameObject singleGacha;

		private int choseGachaIndex;
		void Start(){
			var obj = NGUITools.AddMissingComponent<AndroidPopupBackCheck> (gameObject);
			obj.EventTriggerDleCallback = CancelBtnClicked;
		}
		
		public void SetGacha(BELGachaEntity gachaEntity, int choseGachaIndex)	// ガチャ情報をセットし、ラベルに反映する
		{ 
			this.choseGachaIndex = choseGachaIndex;
			this.gachaData = gachaEntity;
			if (gachaData != null)	// ガチャ情報がnullでないか
			{
				// is_first_free converts to true for any nonzero value. A free draw shows the free
				// marker and hides the price label, message2 and the bottom balance row.
				if(Convert.ToBoolean(gachaData.gacha_info[choseGachaIndex].is_first_free))
				{
					singleGacha.transform.FindChild("free").gameObject.SetActive(true);
					usePointLabel.gameObject.SetActive(false);
					singleGacha.transform.FindChild("message2").gameObject.SetActive(false);
					singleGacha.transform.FindChild("bottom").gameObject.SetActive(false);
					
				}else
				{	
					// Here the free marker is reached by a path from this popup's root instead of
					// through singleGacha.
					this.transform.FindChild("gachaConfirmContent").FindChild("singleGacha").FindChild("free").gameObject.SetActive(false);
					
					usePointLabel.gameObject.SetActive(true);
					
					singleGacha.transform.FindChild("message2").gameObject.SetActive(true);
					
					singleGacha.transform.FindChild("bottom").gameObject.SetActive(true);
					
					// The default balance is the player's friend points from sign-in data.
					havePointLabel.text = "[ffcc00]"+ TextFormatter.CommaSeperatedNumberFromInt(PlayerData.playerSignInResponseData.player.friend_point)+"[-]";
					usePointLabel.text = string.Format (LanguageJP.Gacha_CommonGacha_confirm_text, gachaData.gacha_info[this.choseGachaIndex].price);
				}
				singleGacha.transform.FindChild("message1").GetComponent<UILabel>().text = TextFormatter.ReplaceDlgText(gachaData.gacha_info[this.choseGachaIndex].gacha_dialog_text);
			}

			//ガチャ種類がチケットガチャだった場合
			if (gachaEntity.type == "ticket") {
				// Ticket gachas override the title, the balance caption, the balance (tickets held
				// for consume_id) and the price text set above, whichever branch ran.
				this.transform.FindChild("gachaConfirmContent/title").GetComponent<UILabel>().text = LanguageJP.Gacha_ticketPopupTitle;

				this.transform.FindChild("gachaConfirmContent/singleGacha/bottom/left").GetComponent<UILabel>().text = LanguageJP.HasAmount + gachaData.consume_name;

				havePointLabel.text = "[ffcc00]"+ TextFormatter.CommaSeperatedNumberFromInt(PlayerData.playerSignInResponseData.player.GetTicket(gachaData.consume_id))+"[-]";
				usePointLabel.text = string.Format (LanguageJP.Gacha_CommonGacha_ticket_confirm_text, gachaData.consume_name ,gachaData.gacha_info[this.choseGachaIndex].price);
			}
		}
		

		
		// 戻る
		public void CancelBtnClicked()
		{
			SceneController.GetInstance().ClosePopup(false);
		}

		public void ConfirmBtnClicked()
		{
			// An attached request component is reused. There is no tutorial branch here, so every
			// confirm goes through the request.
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
		public void GachaCallback(bool succeed, object obj)
		{
			// The popup closes before the result is checked, so a failed draw also closes it and
			// nothing else is shown.
			SceneController.GetInstance().ClosePopup(false);
		
			
			if(succeed == true)
			{
				GameObject.Find("gachaView").GetComponent<GachaPage>().SetIsFromFooter(false);
				
				BELGachaRequestReturnObject returnObj = obj as BELGachaRequestReturnObject;
				List<BEPlayerCharacterInfo> newCharacters = returnObj.character;
				List<PlayerMail> newBonuses = returnObj.result_bonus;
				
				// A missing or empty gacha_info in the reply disables every current entry.
				// Otherwise the reply's list replaces it.
				if(returnObj.gacha_info == null || returnObj.gacha_info.Count == 0)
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
				
				// having_num is refreshed with the ticket count for ticket gachas, else with friend points.
				gachaData.having_num = gachaData.type == "ticket" ? PlayerData.playerSignInResponseData.player.GetTicket(gachaData.consume_id) : BEPlayerInfoManager.GetPlayerInfo(false).friend_point;
				
			}
		}
		
		
	}
	
}
