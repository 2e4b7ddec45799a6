/*
 * The menu screen for raising inventory capacity. Start builds four buttons, one each for units,
 * items, equipment and materials. Each button maps to an ItemType and goes through
 * OpenExtensionDetail. That method reads the category's capacity record and asks whether it can
 * still grow. If it can, a detail popup opens; if it is already at its limit, a result popup
 * opens. The screen also listens for the scene controller's move-in event to switch the
 * background, and it stops listening when it is destroyed.
 */
using UnityEngine;
using Game.BusinessEntities;
using Game.Scene;
using Game.Scene.Common;
using Game.Language;
namespace Game.Scene.Inventry
{
	public class InventryExtensionTop : MoveAnimation
	{


	
		public void Start()
		{
			// The handler is removed in OnDestroy, so the controller never calls back into a
			// destroyed view.
			SceneController.GetInstance().onMoveInStart += ViewMoveInStart;

			SceneController.GetInstance().SetHeaderStyle(HeaderStyle.NormalStyle);
			// The four buttons sit 125 units apart vertically, from y 288 down to -87, in the
			// order unit, item, equipment, material.
			GameObject unitExtensionBtn = InstantiateUtil.InstantiateObject("unitExtensionBtn","prefab/MenuButton",new Vector3(0f,288f,0f),Vector3.one,gameObject.transform,false);
			unitExtensionBtn.GetComponent<MenuButton>().SetBtnImageAndTitle(string.Empty,LanguageJP.ExtensionTopMenu_Unit);
			// Each button gets its own panel depth: unit 5, item 2, equipment 3, material 4.
			unitExtensionBtn.GetComponent<UIPanel>().depth = 5;
			UIEventListener.Get(unitExtensionBtn).onClick = OnBtnUnitExtensionClicked;
			// The buttons go into the inherited list and are all added before
			// ContinueMoveAnimation runs.
			buttons.Add(unitExtensionBtn);
			
			GameObject itemExtensionBtn = InstantiateUtil.InstantiateObject("itemExtensionBtn","prefab/MenuButton",new Vector3(0f,163f,0f),Vector3.one,gameObject.transform,false);
			itemExtensionBtn.GetComponent<MenuButton>().SetBtnImageAndTitle(string.Empty,LanguageJP.ExtensionTopMenu_Item);
			itemExtensionBtn.GetComponent<UIPanel>().depth = 2;
			UIEventListener.Get(itemExtensionBtn).onClick = OnBtnItemExtensionClicked;
			buttons.Add(itemExtensionBtn);
			
			GameObject equipmentExtensionBtn = InstantiateUtil.InstantiateObject("equipmentExtensionBtn","prefab/MenuButton",new Vector3(0f,38f,0f),Vector3.one,gameObject.transform,false);
			equipmentExtensionBtn.GetComponent<MenuButton>().SetBtnImageAndTitle(string.Empty,LanguageJP.ExtensionTopMenu_Equipment);
			equipmentExtensionBtn.GetComponent<UIPanel>().depth = 3;
			UIEventListener.Get(equipmentExtensionBtn).onClick = OnBtnEquipmentExtensionClicked;
			buttons.Add(equipmentExtensionBtn);
			
			GameObject materialExtensionBtn = InstantiateUtil.InstantiateObject("materialExtensionBtn","prefab/MenuButton",new Vector3(0f,-87f,0f),Vector3.one,gameObject.transform,false);
			materialExtensionBtn.GetComponent<MenuButton>().SetBtnImageAndTitle(string.Empty,LanguageJP.ExtensionTopMenu_Material);
			materialExtensionBtn.GetComponent<UIPanel>().depth = 4;
			UIEventListener.Get(materialExtensionBtn).onClick = OnBtnMaterialExtensionClicked;
			buttons.Add(materialExtensionBtn);

			ContinueMoveAnimation();

		}
		
		public void OnBtnUnitExtensionClicked(GameObject button)
		{
			OpenExtensionDetail(ItemType.Character);
		}
		
		public void OnBtnEquipmentExtensionClicked(GameObject button)
		{
			OpenExtensionDetail(ItemType.Weapon);
		}
		
		public void OnBtnItemExtensionClicked(GameObject button)
		{
			OpenExtensionDetail(ItemType.Items);
		}
		
		public void OnBtnMaterialExtensionClicked(GameObject button)
		{
			OpenExtensionDetail(ItemType.EquipmentMaterial);
		}

		/// <summary>
		/// Picks the capacity record for the type, then opens the detail popup or the
		/// already-at-max result popup depending on CanExpand.
		/// </summary>
		private void OpenExtensionDetail(ItemType type){
			Api.Model.PlayerSignIn.PlayerInventory inventory;
			switch (type) {
			case ItemType.Weapon:
				inventory = BEInventoryManager.GetEquipmentInventoryCount();
				break;
			case ItemType.Character:
				inventory = BEInventoryManager.GetNPCCharacterInventoryCount();
				break;
			case ItemType.Items:
				inventory = BEInventoryManager.GetItemInventoryCount();
				break;
			case ItemType.EquipmentMaterial:
				inventory = BEInventoryManager.GetMeterialInventoryCount();
				break;
			default:
				// An unlisted type falls back to the equipment record.
				inventory = BEInventoryManager.GetEquipmentInventoryCount();
				break;
			}

			// With no record, nothing opens.
			if (inventory != null) {
				// CanExpand is called with the record's own inventory type, and its answer alone
				// picks which popup follows.
				ExtensionStatus extensionStatus = inventory.CanExpand (inventory._inventory_type);
				if (extensionStatus != ExtensionStatus.AlreadyMAX) {
					var detailPrefab = (GameObject)GameObject.Instantiate (Resources.Load ("prefab/extensionlDetail"));
					GameObject paymentItemsBtn = detailPrefab.transform.Find ("footPanel").Find ("paymentItemsBtn").gameObject;
					GameObject transactionItmesBtn = detailPrefab.transform.Find ("footPanel").Find ("transactionItmesBtn").gameObject;
					// ExtensionDetail is attached at runtime. The status is set before ExpandType,
					// the footer panel is turned off, and the two footer buttons are wired to the
					// component's handlers.
					ExtensionDetail detailPopScript = detailPrefab.AddComponent<ExtensionDetail> ();
					detailPopScript.isShowFootPanel = false;
					detailPopScript.ExtensionStatus = extensionStatus;
					detailPopScript.ExpandType = type;
					UIEventListener.Get (paymentItemsBtn).onClick = detailPopScript.onClickPaymentItemsBtn;
					UIEventListener.Get (transactionItmesBtn).onClick = detailPopScript.onClickTransactionItemsBtn;
					SceneController.GetInstance ().PushInWindowPopup (detailPrefab, new Vector3 (0f, 0f, 0f), new Vector3 (1f, 1f, 1f));
					// Both branches hide the selected view once their popup is pushed.
					SceneController.GetInstance().SetSelectdViewVisible(false);
				} else {
					var prefab = (GameObject)GameObject.Instantiate (Resources.Load ("prefab/extensionResultPop"));
					ExtensionResultPopScript extensionResultPopSrc = prefab.AddComponent<ExtensionResultPopScript> ();
					// This branch runs only at max, so the current capacity is passed as the
					// before count and the result popup shows the red held/capacity reading.
					extensionResultPopSrc.beforeCount = inventory._total_amount;
					extensionResultPopSrc.ExtensionStatus = extensionStatus;
					// ExpandType is assigned last because its setter reads beforeCount and the
					// status set just above.
					extensionResultPopSrc.ExpandType = type;
					SceneController.GetInstance ().PushInWindowPopup (prefab, new Vector3 (0f, 0f, 0f), new Vector3 (1f, 1f, 1f));
					SceneController.GetInstance().SetSelectdViewVisible(false);
				}
			}
		}

		//メニュー画面にて、もともとのメニュー背景を使用するように
		public void ViewMoveInStart(GameObject go)
		{
			// The event fires for any view that moves in; only this screen's own object switches
			// the background.
			if(go != this.gameObject)
			{
				return;
			}
			SceneController.GetInstance().SetMainBackgroundImageType(MainBackGroundImageType.CommonBg,false);
		}

		
		private void OnDestroy()
		{
			// Unsubscribes from the controller event that Start subscribed to.
			SceneController.GetInstance().onMoveInStart -= ViewMoveInStart;
		}

		
	}
}
