/*
 * Builds the shop's top menu at runtime and routes each entry to its screen or popup. Start sets
 * the header and subscribes to the move-in event. It then creates the menu buttons and a separator
 * at fixed heights, collects them in the inherited buttons list, and only then calls
 * ContinueMoveAnimation. The recovery entry compares current with maximum HP, and the recovery
 * price with coins, to choose which popup and status to show. OnDestroy removes the move-in
 * subscription that Start added.
 */
using UnityEngine;
using System.Collections.Generic;
using Game.Scene.Common;
using Game.Language;
using Game.GlobalData;
using Game.BusinessEntities;
using Game.Scene.Inventry;

namespace Game.Scene.Shop
{
	public class ShopTop : Game.Scene.Common.MoveAnimation
	{
		public void Start () 
		{
			SceneController.GetInstance().SetHeaderStyle(HeaderStyle.ArcStyle);
			SceneController.GetInstance().onMoveInStart += ViewMoveInStart;
			
			
			//"SHOP"
			GameObject shopButton = ((GameObject)this.gameObject.transform.FindChild("img").gameObject);
			// The existing img child goes into buttons first, ahead of every created entry.
			buttons.Add(shopButton);
			
			// Entries are stacked 120 units apart (213, 93, -27). The separator sits 100 below
			// recovery at -127, and the stone shop 100 below that at -227. Each gets UIPanel depth
			// 2.
			GameObject purchaseBtn = InstantiateUtil.InstantiateObject("purchaseBtn", "prefab/MenuButtonNew",new Vector3(0f,213f,0f),Vector3.one,this.gameObject.transform);
			purchaseBtn.GetComponent<MenuButtonNew>().SetBtnTitle(LanguageJP.ShopTopMenu_Purchase);
			purchaseBtn.GetComponent<UIPanel>().depth = 2;
			UIEventListener btnListener4 = UIEventListener.Get(purchaseBtn);
			btnListener4.onClick = this.PurchaseBtnClicked;
			buttons.Add(purchaseBtn);
			
			GameObject extensionBtn = InstantiateUtil.InstantiateObject("extensionBtn", "prefab/MenuButtonNew",new Vector3(0f,93,0f),Vector3.one ,this.gameObject.transform);
			extensionBtn.GetComponent<MenuButtonNew>().SetBtnTitle(LanguageJP.ShopTopMenu_Extension);
			extensionBtn.GetComponent<UIPanel>().depth = 2;
			UIEventListener btnListener3 = UIEventListener.Get(extensionBtn);
			btnListener3.onClick = this.ExtensioneBtnClicked;
			buttons.Add(extensionBtn);
			
			//　AP
			GameObject recoveryBtn = InstantiateUtil.InstantiateObject("recoveryBtn", "prefab/MenuButtonNew",new Vector3(0f,-27,0f),Vector3.one ,this.gameObject.transform);
			recoveryBtn.GetComponent<MenuButtonNew>().SetBtnTitle(LanguageJP.ShopTopMenu_Recovery);
			recoveryBtn.GetComponent<UIPanel>().depth = 2;
			UIEventListener btnListener = UIEventListener.Get(recoveryBtn);
			btnListener.onClick = this.RecoveryBtnClicked;
			buttons.Add(recoveryBtn);
			
			//区切り
			GameObject obj1 = InstantiateUtil.InstantiateObject("equipmentSeparateBorder", "prefab/equipmentSeparateBorder",new Vector3(0f,-127f,0f),Vector3.one ,this.gameObject.transform);
			obj1.GetComponent<UIPanel>().depth = 2;
			buttons.Add(obj1);
			
			GameObject stoneShopBtn = InstantiateUtil.InstantiateObject("stoneShopBtn", "prefab/MenuButtonNew",new Vector3(0f,-227f,0f),Vector3.one,this.gameObject.transform);
			stoneShopBtn.GetComponent<MenuButtonNew>().SetBtnTitle(LanguageJP.ShopTopMenu_stoneshop);
			// Only the stone shop entry is marked hasSubButton.
			stoneShopBtn.GetComponent<MenuButtonNew>().hasSubButton = true;
			stoneShopBtn.GetComponent<UIPanel>().depth = 2;
			UIEventListener btnListener2 = UIEventListener.Get(stoneShopBtn);
			btnListener2.onClick = this.StoneShopClick;
			buttons.Add(stoneShopBtn);
			
			// Runs only after all six objects are in buttons.
			ContinueMoveAnimation();
			gameObject.AddComponent<SenceListButtonHelp>();
			
		}

		//メダル交換ボタン
		public void StoneShopClick(GameObject btn){
			// The medal exchange panel is pushed with the third argument true, unlike the other
			// pushes in this class.
			GameObject go = Resources.Load("prefab/medalExchangePanel") as GameObject;
			GameObject gameObj = GameObject.Instantiate(go) as GameObject;
			
			SceneController.GetInstance().PushPrefabWithName(gameObj, LanguageJP.ShopTopMenu_stoneshop, true);
		}
		
		//通常ガチャボタンを押したとき
		public void ScoutBtnClicked(GameObject button)
		{
			GameObject gachaPagePrefab = (GameObject)GameObject.Instantiate(Resources.Load("prefab/GachaPage"));
			gachaPagePrefab.name = "gachaPage";
			SceneController.GetInstance().PushPrefabWithName(gachaPagePrefab, LanguageJP.Gacha_Title, false);
		}
		
		public void ExtensioneBtnClicked(GameObject button)
		{
			GameObject itnventryExtesionTopPrefabe = (GameObject)GameObject.Instantiate(Resources.Load("prefab/inventryExtensionTop"));
			
			itnventryExtesionTopPrefabe.name = "inventryExtensionTop";
			

			SceneController.GetInstance().PushPrefabWithName(itnventryExtesionTopPrefabe, LanguageJP.ShopTopMenu_Extension, false);
		}
		
		
		//APの回復ボタンを押したとき
		public void RecoveryBtnClicked(GameObject button)
		{
			// HP is read from BEPlayerInfoManager, while the price and coin balance come from
			// sign-in data.
			BEPlayerInfo playerInfo = BEPlayerInfoManager.GetPlayerInfo(false);
			int remainHP = playerInfo.GetActualHP ();
			int maxHP	 = playerInfo.maxHp;
			int HPValue  = PlayerData.playerSignInResponseData.constant_data.m_ap_recovery_continue_shop.ap_recovery_price;
			int nowCoin  = PlayerData.playerSignInResponseData.player.coin;
			
			// At or above the maximum (e.g. 100 of 100), the result popup opens with its footPanel
			// hidden and status AlreadyMAX. Otherwise the detail popup opens, and its status
			// depends on the price check.
			if (remainHP >= maxHP) {
				//上限まで回復済みの場合のポップアップ表示
				GameObject apRecoveryResultPopup = (GameObject)GameObject.Instantiate (Resources.Load ("prefab/extensionResultPop"));
				Transform childText=apRecoveryResultPopup.transform.FindChild("footPanel");
				childText.gameObject.SetActive(false);
				GameObject Btn1 = apRecoveryResultPopup.transform.Find("footPanel").Find ("paymentItemsBtn").gameObject;
				GameObject Btn2 = apRecoveryResultPopup.transform.Find("footPanel").Find ("transactionItmesBtn").gameObject;
				HPRecoveryResultPopScript HPRecoveryResultPopScript = apRecoveryResultPopup.AddComponent<Game.Scene.Inventry.HPRecoveryResultPopScript> ();

				HPRecoveryResultPopScript.ExtensionStatus = ExtensionStatus.AlreadyMAX;

				// The footPanel's two help buttons are wired to the script added just above, so
				// that script must exist before the listeners are set.
				UIEventListener payItemBtnlistener = UIEventListener.Get(Btn1);
				payItemBtnlistener.onClick = HPRecoveryResultPopScript.onClickPaymentItemsBtn;
				UIEventListener transItemBtnlistener = UIEventListener.Get(Btn2);
				transItemBtnlistener.onClick = HPRecoveryResultPopScript.onClickTransactionItemsBtn;
				
				SceneController.GetInstance().PushInWindowPopup(apRecoveryResultPopup, new Vector3(0,0,0), new Vector3(1, 1, 1));


			} else {
				//延長したい状態で、ポップアップ表示
				
				GameObject hpRecoveryResultPopup = (GameObject)GameObject.Instantiate(Resources.Load("prefab/extensionlDetail"));
				GameObject Btn1 = hpRecoveryResultPopup.transform.Find("footPanel").Find ("paymentItemsBtn").gameObject;
				GameObject Btn2 = hpRecoveryResultPopup.transform.Find("footPanel").Find ("transactionItmesBtn").gameObject;
				HPRecovery HPRecoveryPopScript = hpRecoveryResultPopup.AddComponent<Game.Scene.Inventry.HPRecovery> ();
				
				// Status is CoinNotEnough only when the price strictly exceeds the coins. A price
				// of 50 fails with 30 coins and is OK with exactly 50.
				if (HPValue > nowCoin)
					HPRecoveryPopScript.SetValue ( ExtensionStatus.CoinNotEnough ); //火晶石が足りない。

				else
					HPRecoveryPopScript.SetValue (ExtensionStatus.OK); //回復可能。

				UIEventListener payItemBtnlistener = UIEventListener.Get(Btn1);
				payItemBtnlistener.onClick = HPRecoveryPopScript.onClickPaymentItemsBtn;
				UIEventListener transItemBtnlistener = UIEventListener.Get(Btn2);
				transItemBtnlistener.onClick = HPRecoveryPopScript.onClickTransactionItemsBtn;
				
				SceneController.GetInstance().PushInWindowPopup(hpRecoveryResultPopup, new Vector3(0,0,0), new Vector3(1, 1, 1));
			}
		}
		
		
		public void PurchaseBtnClicked(GameObject button)
		{
			// Clears PaymentLogicManager's ClickLocked flag before requesting the product list.
			PaymentLogicManager.Instance().ClickLocked = false;
			
			
			// The purchase list prefab is built inside the callback, so nothing is pushed until
			// GetAllProduction delivers the products.
			PaymentLogicManager.Instance().GetAllProduction(((List<PaymentModel> payments)=>
			                                                 {
				GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("prefab/upgradePurchaseList"));
				UpgradePurchaseList upList = go.GetComponent<UpgradePurchaseList>();
				upList.setList(payments);
				SceneController.GetInstance().PushPrefabWithName(go, LanguageJP.ShopTopMenu_Purchase, false);
				
			}));
		}
		
		public void ViewMoveInStart(GameObject go)
		{
			// onMoveInStart fires for every view, so only this menu's own move-in switches to the
			// common background.
			if (go != this.gameObject) {
				return;
			}
			SceneController.GetInstance().SetMainBackgroundImageType(MainBackGroundImageType.CommonBg, false, 0);
		}


		void OnDestroy(){
			// With no shared SceneController there is nothing to unsubscribe from, so removing the
			// handler is skipped.
			if(SceneController.sharedInstance == null)
			{
				return;
			}
			SceneController.GetInstance().onMoveInStart -= ViewMoveInStart;
		}
	}
}
