/*
 * Popup that offers an inventory expansion for one of four item categories and starts the
 * purchase. Callers set ExtensionStatus first and then ExpandType. The ExpandType setter binds
 * controls, switches buttons by that status, and fills the counts, price and coin balance for the
 * chosen category. OnBtnOKClicked either launches an expansion request, whose callback shows the
 * result popup, or opens the purchase list when coins are short. Start also routes the Android
 * back action to cancel.
 */
namespace Game.Scene.Inventry
{
	using Game.Api.Model.PlayerSignIn;
	using Game.BusinessEntities;
	using Game.GlobalData;
	using Game.Language;
	using Game.Scene.Common;
	using System.Collections.Generic;
	using UnityEngine;

	public class ExtensionDetail : BaseExtensionDetail
	{
		// Package type
		private ItemType expandType;
		// Purchase state
		private ExtensionStatus extensionStatus;
		// Current inventory information
		private PlayerInventory playerInventory;
		// Number of items currently stored(before expansion)
		private int beforeCount;
		// Show the foot panel
		public bool isShowFootPanel = true;

		public void Start()
		{
			base.Start();
			// AddMissingComponent reuses an existing back-check component or adds one, then points
			// its callback at OnBtnCancelClicked.
			NGUITools.AddMissingComponent<AndroidPopupBackCheck>(base.gameObject).EventListenerDleCallback = new AndroidPopupBackCheck.EventListenerDle(OnBtnCancelClicked);
		}

		public ExtensionStatus ExtensionStatus
		{
			set
			{
				extensionStatus = value;
			}
		}

		public ItemType ExpandType
		{
			set
			{
				// This setter reads extensionStatus, so ExtensionStatus must be set first;
				// BindControl runs before any control is touched.
				BindControl();
				if (extensionStatus == ExtensionStatus.CoinNotEnough)
				{
					btnPurchase.SetActive(true);
					btnOK.SetActive(false);
					txtCoinNotEnough.gameObject.SetActive(true);
				}
				else
				{
					btnOK.SetActive(true);
					btnPurchase.SetActive(false);
					lblOkTitle.text = "拡張する";
					txtCoinNotEnough.gameObject.SetActive(false);
				}

				expandType = value;
				// count is the number of slots one purchase adds, holdCount is what the player
				// holds in that category, and inventory_limit_id, 1 to 4 by category, keys the
				// shop price lookup.
				int count = 0;
				int holdCount = 0;
				int inventory_limit_id = 0;
				switch (value)
				{
					case ItemType.Weapon:
						txtName.text = LanguageJP.ExtensionTopMenu_Equipment;
						txtExpandType.text = LanguageJP.ExtensionResult_Equipment;
						playerInventory = BEInventoryManager.GetEquipmentInventoryCount();
						count = playerInventory.GetAddedCount();
						txtDescription.text = string.Format(LanguageJP.ExtensionResultPopDescription, LanguageJP.ExtensionResult_Equipment, count);
						List<BEEquipment> allEquipments = BEEquipmentDataManager.GetAllEquipments(EquipmentType.Default);
						if (allEquipments != null)
						{
							holdCount = allEquipments.Count;
						}

						inventory_limit_id = 1;
						break;
					case ItemType.Character:
						txtName.text = LanguageJP.ExtensionTopMenu_Unit;
						txtExpandType.text = LanguageJP.ExtensionResult_Unit;
						playerInventory = BEInventoryManager.GetNPCCharacterInventoryCount();
						count = playerInventory.GetAddedCount();
						txtDescription.text = string.Format(LanguageJP.ExtensionResultPopDescription, LanguageJP.ExtensionResult_Unit, count);
						List<BEPlayerCharacterInfo> charactersList = BEPlayerInfoManager.GetCharactersList();
						if (charactersList != null)
						{
							// The character hold count is the list size plus one.
							holdCount = charactersList.Count + 1;
						}

						inventory_limit_id = 2;
						break;
					case ItemType.Items:
						txtName.text = LanguageJP.ExtensionTopMenu_Item;
						txtExpandType.text = LanguageJP.ExtensionResult_Item;
						playerInventory = BEInventoryManager.GetItemInventoryCount();
						count = playerInventory.GetAddedCount();
						txtDescription.text = string.Format(LanguageJP.ExtensionResultPopDescription, LanguageJP.ExtensionResult_Item, count);
						List<BEDishedProducingIngredient> allPlayerIngredients = BEDishDataManager.GetAllPlayerIngredients(true);
						if (allPlayerIngredients != null)
						{
							// The item hold count sums ingredients and dishes; a null list adds
							// nothing.
							holdCount += allPlayerIngredients.Count;
						}

						List<BEDish> allDishesOfPlayer = BEDishDataManager.GetAllDishesOfPlayer(true);
						if (allDishesOfPlayer != null)
						{
							holdCount += allDishesOfPlayer.Count;
						}

						inventory_limit_id = 3;
						break;
					case ItemType.EquipmentMaterial:
						txtName.text = LanguageJP.ExtensionTopMenu_Material;
						txtExpandType.text = LanguageJP.ExtensionResult_Material;
						playerInventory = BEInventoryManager.GetMeterialInventoryCount();
						count = playerInventory.GetAddedCount();
						txtDescription.text = string.Format(LanguageJP.ExtensionResultPopDescription, LanguageJP.ExtensionResult_Material, count);
						List<BEEquipmentMaterial> allMaterials = BEItemManager.GetAllMaterials(true);
						if (allMaterials != null)
						{
							holdCount = allMaterials.Count;
						}

						inventory_limit_id = 4;
						break;
				}

				// For example, a total of 100 with 10 added shows 100 before and 110 after.
				beforeCount = playerInventory._total_amount;
				txtBeforeCount.text = beforeCount.ToString();
				int afterCount = playerInventory._total_amount + count;
				txtAfterCount.text = afterCount.ToString();
				txtHoldCount.text = holdCount.ToString();
				txtOwnCount.text = TextFormatter.CommaSeperatedNumberFromInt(PlayerData.playerSignInResponseData.player.coin);
				BEInventoryShop playerInventoryShopById = BEInventoryShop.GetPlayerInventoryShopById(inventory_limit_id);
				// Falls back to 500 when no shop entry exists for the id.
				int price = 500;
				if (playerInventoryShopById != null)
				{
					price = playerInventoryShopById.price;
				}

				txtNeedCount.text = TextFormatter.CommaSeperatedNumberFromInt(price);
			}
		}

		public override void OnBtnOKClicked(GameObject button)
		{
			// Any status other than OK or CoinNotEnough does nothing.
			if (extensionStatus == ExtensionStatus.OK)
			{
				BELExpandPackageLogic bELExpandPackageLogic = base.gameObject.AddComponent<BELExpandPackageLogic>();
				// The request uses the limit id from the inventory record, not the local
				// inventory_limit_id from the setter.
				bELExpandPackageLogic.m_inventory_limit_id = playerInventory.m_inventory_limit_id;
				bELExpandPackageLogic.functionDel = OnExpandCallback;
				// launch is set last, after the id and callback are in place.
				bELExpandPackageLogic.launch = true;
			}
			else if (extensionStatus == ExtensionStatus.CoinNotEnough)
			{
				// The popup closes before products are fetched. The purchase list is pushed only
				// when the callback fires, while the selected view is hidden straight away.
				SceneController.GetInstance().ClosePopup(false);
				PaymentLogicManager.Instance().GetAllProduction(delegate (List<PaymentModel> payments)
				{
					GameObject original = (GameObject)Instantiate(Resources.Load("prefab/upgradePurchaseList"));
					Shop.UpgradePurchaseList component = original.GetComponent<Shop.UpgradePurchaseList>();
					component.setList(payments);
					SceneController.GetInstance().PushPrefabWithName(original, LanguageJP.ShopTopMenu_Purchase);
				});
				SceneController.GetInstance().SetSelectdViewVisible(false);
			}
		}

		public void OnExpandCallback(bool succeed, object obj)
		{
			// A failed expansion does nothing here, so the popup stays open.
			if (succeed)
			{
				SceneController.GetInstance().ClosePopup(false);
				SceneController.GetInstance().UpdatePlayerData();
				GameObject original = (GameObject)Instantiate(Resources.Load("prefab/extensionResultPop"));
				if (!isShowFootPanel)
				{
					original.transform.FindChild("footPanel").gameObject.SetActive(false);
				}

				ExtensionResultPopScript extensionResultPopScript = original.AddComponent<ExtensionResultPopScript>();
				// The result popup gets the pre-expansion count and its status before ExpandType,
				// the same order this class's setters rely on.
				extensionResultPopScript.beforeCount = beforeCount;
				extensionResultPopScript.ExtensionStatus = ExtensionStatus.OK;
				extensionResultPopScript.ExpandType = expandType;
				SceneController.GetInstance().PushInWindowPopup(original, new Vector3(0f, 0f, 0f), new Vector3(1f, 1f, 1f));
				SceneController.GetInstance().SetSelectdViewVisible(false);
			}
		}

		public void onClickPaymentItemsBtn(GameObject button)
		{
			// Both help buttons push the same text popup prefab and differ only in their title and
			// body strings.
			GameObject original = (GameObject)Instantiate(Resources.Load("prefab/textDescriptionPop"));
			TextDecriptionPop component = original.GetComponent<TextDecriptionPop>();
			component.descriptStr = LanguageJP.ShopPurchase_PaymentItems_Description_Body_android;
			component.titleStr = LanguageJP.ShopPurchase_PaymentItemsBtn_Second_Title;
			SceneController.GetInstance().PushInWindowPopup(original, new Vector3(0f, 0f, 0f), new Vector3(1f, 1f, 1f));
			SceneController.GetInstance().SetSelectdViewVisible(false);
		}

		public void onClickTransactionItemsBtn(GameObject button)
		{
			GameObject original = (GameObject)Instantiate(Resources.Load("prefab/textDescriptionPop"));
			TextDecriptionPop component = original.GetComponent<TextDecriptionPop>();
			component.descriptStr = LanguageJP.ShopPurchase_TransactionItems_Description_Body_android;
			component.titleStr = LanguageJP.ShopPurchase_TransactionItemsBtn_Second_Title;
			SceneController.GetInstance().PushInWindowPopup(original, new Vector3(0f, 0f, 0f), new Vector3(1f, 1f, 1f));
			SceneController.GetInstance().SetSelectdViewVisible(false);
		}
	}

}
