/*
 * Builds and maintains a list of the player's equipment for one category at a time (weapon, armor
 * or accessory), with one row per item and a slot object placed under the last row. InitializeList
 * is the full rebuild coroutine: it fetches, sorts and instantiates rows in batches, then asks the
 * grid to reposition, after which AddSlotItem runs once. RefreshList applies changes and removals
 * recorded in PlayerSceneData to the existing rows without a rebuild. SortEquipmentCallback either
 * rebinds the existing rows in the new order or falls back to a rebuild. The inherited rendering
 * flag keeps rebuilds from overlapping, and lastCheckTime, read before each category's check time
 * is overwritten, decides which rows are flagged new.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Game.Scene.Equipment
{
	public class EquipmentList : BaseList {

		/// <summary>
		/// Category currently shown; the constructor starts it at Weapon, matching the WeaponCheck
		/// time that Awake reads.
		/// </summary>
		public ItemType itemType;
		/// <summary>
		/// Slot object placed below the last row; it is destroyed before every rebuild, refresh or
		/// re-placement so that at most one exists.
		/// </summary>
		private GameObject slotItem;
		/// <summary>
		/// Check time stored before the current visit; rows whose createdTime is later than this
		/// are marked new.
		/// </summary>
		protected int lastCheckTime;
		/// <summary>
		/// Most recently fetched and sorted equipment for itemType, also handed to the detail view
		/// on item click.
		/// </summary>
		private List<BusinessEntities.BEEquipment> equipmentList;
		/// <summary>
		/// Passed to the sort popup as isStoreUp.
		/// </summary>
		public bool isWeaponClicked = true;
		public EquipmentList() {
			itemType = ItemType.Weapon;
		}
		
		public void Awake()
		{
			// The stored value is read before it is overwritten with the server time; in the
			// reverse order lastCheckTime would equal the current time and no row would be marked
			// new.
			int serverTime = Game.GlobalData.PlayerData.GetCurrentSeverTime();
			lastCheckTime = Common.Setting.getSetting(Common.SettingType.WeaponCheck);
			Game.Scene.Common.Setting.UpdateSetting(Game.Scene.Common.SettingType.WeaponCheck , serverTime);
		}

		public override void Start () {
			base.FootPanelShow(false);
			this.SetEquipmentType();
			Common.SceneController.GetInstance().onMoveInStart += ViewMoveInStart;
		}

		public override IEnumerator InitializeList () {
		
			Common.SceneController.GetInstance().ShowCommunicationAnimation(true);

			if (PlayerPrefs.HasKey("EquipmentList_key"))
			{
				this.SortType = (SortType)PlayerPrefs.GetInt("EquipmentList_key");
			}

			// If a build is already running, this waits until it finishes before clearing and
			// rebuilding the list.
			while (rendering) {
				yield return null;
			}
			rendering = true;

			int index = 0;
			ClearAllItems ();
			// The grid's child list is cleared here and assigned again only after all rows exist,
			// so the grid never holds rows destroyed by ClearAllItems.
			this.grid.GetComponent<GALDETRAGrid>().MChildren = null;
			if (slotItem != null) {
				Destroy(slotItem);
				slotItem = null;
			}

			equipmentList = BusinessEntities.BEEquipmentDataManager.GetAllEquipments((EquipmentType)itemType);

			if (equipmentList != null && equipmentList.Count > 0) {
				equipmentList = SortEquipmentList.SortUnitListOf(equipmentList,this.sortType);
				PlayerPrefs.SetInt("EquipmentList_key",(int)this.sortType);

				for (int i = 0; i < equipmentList.Count; i++) {
					BusinessEntities.BEEquipment equipment = equipmentList [i];
					if (equipment != null) {
						GameObject item = (GameObject)Instantiate(Resources.Load("prefab/ListItem"));
						item.name = string.Format ("equipment_{0}", i);
						item.transform.parent = grid.transform;
						item.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
						item.transform.localPosition = new Vector3(640.0f, 0.0f, 0.0f);

						Common.ListItem itemScript = item.GetComponent<Common.ListItem>();
						itemScript.SetItemData (equipment, this.itemType,this.sortType);
						itemScript.isSelected = false;
						itemScript.itemClickFunc = OnItemClickCallback;
						this.itemList.Add (itemScript);
						// A stored check time of zero or less marks nothing new. With
						// lastCheckTime 1000, an item created at 1200 is new and one created at
						// 900 is not.
						itemScript.isNew = (lastCheckTime > 0 && equipment.createdTime > lastCheckTime) ? true : false;
						index++;
						// After every 30 rows the coroutine yields one frame and restarts the
						// count, so 75 items are built across frames in batches of 30, 30 and 15.
						if (index > 29) {
							index = 0;
							yield return 1;
						}
					}
				}

				this.ShowNoItemPanel(false,this.itemType);
			} else {
				this.ShowNoItemPanel(true,this.itemType);
			}

			// AddSlotItem removes itself from onReposition when it runs, so it places the slot
			// only once per requested reposition, after the rows have their final positions.
			grid.onReposition += AddSlotItem;
			grid.repositionNow = true;

			List<GameObject> mChildren = new List<GameObject>();
			for (int i = 0; i < this.itemList.Count; i++) {
				mChildren.Add (this.itemList [i].gameObject);
			}
			this.grid.GetComponent<GALDETRAGrid>().MChildren = mChildren;

			// Label shows rows in this category, then in parentheses the count for
			// EquipmentType.Default, then the inventory total, for example 12(105)/100. When the
			// parenthesized count exceeds the total, that number gets its own color markup and the
			// rest keeps another.
			int ownNum = BusinessEntities.BEEquipmentDataManager.GetAllEquipments(EquipmentType.Default).Count;
			int inventoryNum = BusinessEntities.BEInventoryManager.GetEquipmentInventoryCount()._total_amount;
			if (ownNum > inventoryNum) {
				this.lblOwnNum.color = Color.white;
				this.lblOwnNum.text = string.Format ("[1a8395]{0}[-][e60012]({1})[-][1a8395]/{2}[-]", this.itemList.Count, ownNum, inventoryNum);
			} else {
				this.lblOwnNum.color = new Color(0.101960786f, 0.5137255f, 0.58431375f);
				this.lblOwnNum.text = string.Format ("{0}({1})/{2}", this.itemList.Count, ownNum,inventoryNum);
			}

			rendering = false;

			Common.SceneController.GetInstance().ShowCommunicationAnimation(false);

		}

		/// <summary>
		/// Does nothing unless PlayerSceneData records a changed id other than -1 or at least one
		/// removed id. Matching removed ids and the matching changed id are cleared as they are
		/// applied, so the next call does not apply them again. Row order is not re-sorted here.
		/// </summary>
		public void RefreshList()
		{
			// check changed or removed items
			if (PlayerSceneData.GetInstance().playerChangedItemId != -1 ||
			    PlayerSceneData.GetInstance().playerRemovedItemIds.Count > 0) {
				if (this.slotItem != null) {
					Destroy (this.slotItem);
					this.slotItem = null;
				}

				// Rows are collected and removed after the index loop, since removing them inside
				// it would shift the indices and skip the next row.
				List<Common.ListItem> removeItemList = new List<Common.ListItem>();

				for (int i = 0; i < this.itemList.Count; i++) {
					var item = this.itemList[i];
					if (PlayerSceneData.GetInstance().playerRemovedItemIds.Contains(item.itemObject.id)) {
						Destroy(item.gameObject);
						PlayerSceneData.GetInstance().playerRemovedItemIds.Remove(item.itemObject.id);
						removeItemList.Add(item);
						// A row that was both changed and removed only needs removing, so the
						// changed id is cleared to keep it from being looked up again.
						if(PlayerSceneData.GetInstance().playerChangedItemId == item.itemObject.id){
							PlayerSceneData.GetInstance().playerChangedItemId = -1;
						}
					}else if (item.itemObject.id == PlayerSceneData.GetInstance().playerChangedItemId) {
						// Reloads the changed item by id and its existing type, then rebinds the
						// same row in place.
						BusinessEntities.BEEquipment equipment = BusinessEntities.BEEquipment.EquipmentFromIdAndType(PlayerSceneData.GetInstance().playerChangedItemId,(item.itemObject as BusinessEntities.BEEquipment).type);
						item.SetItemData (equipment, this.itemType,this.sortType);
						item.isSelected = false;
						PlayerSceneData.GetInstance().playerChangedItemId =-1;
					}
				}

				foreach (var item in removeItemList) {
					this.itemList.Remove(item);
				}

				int ownNum = BusinessEntities.BEEquipmentDataManager.GetAllEquipments(EquipmentType.Default).Count;
				int inventoryNum = BusinessEntities.BEInventoryManager.GetEquipmentInventoryCount()._total_amount;
				if (ownNum > inventoryNum) {
					this.lblOwnNum.color = Color.white;
					this.lblOwnNum.text = string.Format ("[1a8395]{0}[-][e60012]({1})[-][1a8395]/{2}[-]", this.itemList.Count, ownNum, inventoryNum);
				} else {
					this.lblOwnNum.color = new Color(0.101960786f, 0.5137255f, 0.58431375f);
					this.lblOwnNum.text = string.Format ("{0}({1})/{2}", this.itemList.Count, ownNum,inventoryNum);
				}

				// Same recount, reposition and child list reset as at the end of InitializeList,
				// so the grid closes the gaps left by removed rows and the slot moves under the
				// new last row.
				grid.onReposition += AddSlotItem;
				grid.repositionNow = true;
				
				List<GameObject> mChildren = new List<GameObject>();
				for (int i = 0; i < this.itemList.Count; i++) {
					mChildren.Add (this.itemList [i].gameObject);
				}
				this.grid.GetComponent<GALDETRAGrid>().MChildren = mChildren;
				
			}
		}

		protected virtual void AddSlotItem(){
			grid.onReposition -= AddSlotItem;

			// With no rows no slot is created; a slot left from before was already destroyed by
			// the rebuild or refresh that led here.
			if (this.itemList.Count < 1) {
				return;
			}

			GameObject lastItem = this.itemList [this.itemList.Count - 1].gameObject;

			if (slotItem != null) {
				Destroy(slotItem);
				slotItem = null;
			}
			slotItem = (GameObject)Instantiate(Resources.Load("prefab/ListItemSlot"));
			slotItem.name = "equipment_slot";
			slotItem.transform.parent = grid.transform;
			slotItem.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			// The slot goes 120 units below the last row's position after reposition, so it trails
			// the list.
			slotItem.transform.localPosition = new Vector3 (lastItem.transform.localPosition.x, lastItem.transform.localPosition.y - 120.0f, 0.0f);
		}


		/// <summary>
		/// Opens the sort popup with the current sort type and category; the chosen order comes
		/// back through SortEquipmentCallback.
		/// </summary>
		protected override void OnBtnSortClicked(GameObject button)
		{
			base.OnBtnSortClicked (button);

			GameObject command = (GameObject)Instantiate(Resources.Load("prefab/equipmentSort"));
			command.name = "equipmentSort";
			command.transform.localPosition = new Vector3(0, 0, 0);
			command.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			EquipmentSort commandScript = command.GetComponent<EquipmentSort>();
			commandScript.sortType = this.sortType;
			commandScript.isStoreUp = this.isWeaponClicked;
			commandScript.SetEquipmentSortType(itemType);
			commandScript.sortCallback = SortEquipmentCallback;
			Common.SceneController.GetInstance().PushInWindowPopup(command, new Vector3(0.0f, 0.0f, 0.0f), new Vector3(1.0f, 1.0f, 1.0f), null, false);
		}

		public virtual void SortEquipmentCallback(SortType type,bool needRefresh)
		{
			this.SortType = type;
			// Re-enables the sort button's collider on every return from the popup, including when
			// no refresh is requested.
			btnSort.GetComponent<BoxCollider>().enabled = true;

			if (!needRefresh) {
				return;
			}

			equipmentList = BusinessEntities.BEEquipmentDataManager.GetAllEquipments((EquipmentType)itemType);
			PlayerPrefs.SetInt("EquipmentList_key",(int)this.sortType);

			// Rows are reused only when no build is running and the fetched count equals the row
			// count. For example, 20 rows against 21 items starts a full rebuild, which waits for
			// any running build through its rendering loop.
			if (rendering || equipmentList == null || equipmentList.Count != this.itemList.Count) {
				StartCoroutine (InitializeList());
				return;
			}

			if (equipmentList != null && equipmentList.Count >0) {
				equipmentList = SortEquipmentList.SortUnitListOf(equipmentList,this.sortType);

				for (int i = 0; i < equipmentList.Count; i++) {
					BusinessEntities.BEEquipment equipment = equipmentList[i];
					if (equipment != null) {
						// itemList has as many rows as equipmentList here; a differing count
						// rebuilds the list above.
						Common.ListItem item = (Common.ListItem)this.itemList[i];
						if (item != null) {
							item.SetItemData (equipment, this.itemType,this.sortType);
							item.isSelected = false;
							item.isNew = (lastCheckTime > 0 && equipment.createdTime > lastCheckTime) ? true : false;
						}
					}
				}
				this.ShowNoItemPanel(false,this.itemType);
			}else{
				this.ShowNoItemPanel(true,this.itemType);
			}
		}
		
		protected override void OnBtnWeaponFilterClicked(GameObject button)
		{
			base.OnBtnWeaponFilterClicked (button);

			int serverTime = Game.GlobalData.PlayerData.GetCurrentSeverTime();
			lastCheckTime = Common.Setting.getSetting(Common.SettingType.WeaponCheck);
			Game.Scene.Common.Setting.UpdateSetting(Game.Scene.Common.SettingType.WeaponCheck , serverTime);

			// The rebuild runs only when the exact type is EquipmentList; subclasses update the
			// check time here but handle the category switch themselves. Switching categories
			// always resets the sort to Rarity.
			if (this.GetType().Name.Equals("EquipmentList")) {
				itemType = ItemType.Weapon;
				this.SetEquipmentType();
				this.SortType = SortType.Rarity;
				StartCoroutine (InitializeList());
			}
		}
		
		protected override void OnBtnArmorFilterClicked(GameObject button)
		{
			base.OnBtnArmorFilterClicked (button);

			int serverTime = Game.GlobalData.PlayerData.GetCurrentSeverTime();
			// Armor uses its own check time, so marking weapons as seen does not clear new flags
			// on armor.
			lastCheckTime = Common.Setting.getSetting(Common.SettingType.ArmorCheck);
			Game.Scene.Common.Setting.UpdateSetting(Game.Scene.Common.SettingType.ArmorCheck , serverTime);

			if (this.GetType().Name.Equals("EquipmentList")) {
				itemType = ItemType.Armor;
				this.SetEquipmentType();
				this.SortType = SortType.Rarity;
				StartCoroutine (InitializeList());
			}
		}
		
		protected override void OnBtnAccessoryFilterClicked(GameObject button)
		{
			base.OnBtnAccessoryFilterClicked (button);

			int serverTime = Game.GlobalData.PlayerData.GetCurrentSeverTime();
			// Accessory rows use AccessoryCheck, read before it is overwritten, in the same order
			// as in Awake.
			lastCheckTime = Common.Setting.getSetting(Common.SettingType.AccessoryCheck);
			Game.Scene.Common.Setting.UpdateSetting(Game.Scene.Common.SettingType.AccessoryCheck , serverTime);

			if (this.GetType().Name.Equals("EquipmentList")) {
				itemType = ItemType.Accessory;
				this.SetEquipmentType();
				this.SortType = SortType.Rarity;
				StartCoroutine (InitializeList());
			}
		}
		
		/// <summary>
		/// The active tab gets the hover sprite, the selected label color and a disabled collider
		/// so it cannot be clicked again; the other two tabs are reset to the normal sprite, white
		/// label and enabled collider. Any other itemType leaves the buttons unchanged.
		/// </summary>
		protected virtual void SetEquipmentType()
		{
			string strFont1 = "list_tab_hover";
			string strFont2 = "list_tab";
			Color selectedColor = new Color(0.0f / 255.0f, 251.0f / 255.0f, 236.0f / 255.0f);
			Color unselectedColor = Color.white;
			switch (itemType) {
			case ItemType.Weapon:
				btnWeaponFilter.gameObject.GetComponent<UISprite>().spriteName = strFont1;
				btnWeaponFilter.gameObject.GetComponent<UISprite>().MakePixelPerfect();
				btnWeaponFilter.gameObject.GetComponent<BoxCollider>().enabled = false;
				btnWeaponFilter.transform.FindChild("buttonTitle").GetComponent<UILabel>().color = selectedColor;

				btnArmorFilter.gameObject.GetComponent<UISprite>().spriteName = strFont2;
				btnArmorFilter.gameObject.GetComponent<UISprite>().MakePixelPerfect();
				btnArmorFilter.gameObject.GetComponent<BoxCollider>().enabled = true;
				btnArmorFilter.transform.FindChild("buttonTitle").GetComponent<UILabel>().color = unselectedColor;

				btnAccessoryFilter.gameObject.GetComponent<UISprite>().spriteName = strFont2;
				btnAccessoryFilter.gameObject.GetComponent<UISprite>().MakePixelPerfect();
				btnAccessoryFilter.gameObject.GetComponent<BoxCollider>().enabled = true;
				btnAccessoryFilter.transform.FindChild("buttonTitle").GetComponent<UILabel>().color = unselectedColor;
				break;
				
			case ItemType.Armor:
				btnWeaponFilter.gameObject.GetComponent<UISprite>().spriteName = strFont2;
				btnWeaponFilter.gameObject.GetComponent<UISprite>().MakePixelPerfect();
				btnWeaponFilter.gameObject.GetComponent<BoxCollider>().enabled = true;
				btnWeaponFilter.transform.FindChild("buttonTitle").GetComponent<UILabel>().color = unselectedColor;

				btnArmorFilter.gameObject.GetComponent<UISprite>().spriteName = strFont1;
				btnArmorFilter.gameObject.GetComponent<UISprite>().MakePixelPerfect();
				btnArmorFilter.gameObject.GetComponent<BoxCollider>().enabled = false;
				btnArmorFilter.transform.FindChild("buttonTitle").GetComponent<UILabel>().color = selectedColor;
				btnAccessoryFilter.gameObject.GetComponent<UISprite>().spriteName = strFont2;
				btnAccessoryFilter.gameObject.GetComponent<UISprite>().MakePixelPerfect();
				btnAccessoryFilter.gameObject.GetComponent<BoxCollider>().enabled = true;
				btnAccessoryFilter.transform.FindChild("buttonTitle").GetComponent<UILabel>().color = unselectedColor;
				break;
			case ItemType.Accessory:
				btnWeaponFilter.gameObject.GetComponent<UISprite>().spriteName = strFont2;
				btnWeaponFilter.gameObject.GetComponent<UISprite>().MakePixelPerfect();
				btnWeaponFilter.gameObject.GetComponent<BoxCollider>().enabled = true;
				btnWeaponFilter.transform.FindChild("buttonTitle").GetComponent<UILabel>().color = unselectedColor;
				btnArmorFilter.gameObject.GetComponent<UISprite>().spriteName = strFont2;
				btnArmorFilter.gameObject.GetComponent<UISprite>().MakePixelPerfect();
				btnArmorFilter.gameObject.GetComponent<BoxCollider>().enabled = true;
				btnArmorFilter.transform.FindChild("buttonTitle").GetComponent<UILabel>().color = unselectedColor;
				
				btnAccessoryFilter.gameObject.GetComponent<UISprite>().spriteName = strFont1;
				btnAccessoryFilter.gameObject.GetComponent<UISprite>().MakePixelPerfect();
				btnAccessoryFilter.gameObject.GetComponent<BoxCollider>().enabled = false;
				btnAccessoryFilter.transform.FindChild("buttonTitle").GetComponent<UILabel>().color = selectedColor;
				break;
			}
		}
		
		public virtual void OnItemClickCallback(Common.ListItem item)
		{
			GameObject equipmentDetail = (GameObject)Instantiate(Resources.Load("prefab/equipmentDetail"));
			equipmentDetail.name = "equipmentDetail";
			EquipmentDetail equipmentDetailScript = equipmentDetail.GetComponent<EquipmentDetail> ();
			// The detail view receives the clicked item together with the whole sorted list, and a
			// reference back to this list.
			equipmentDetailScript.SetEquipment ((item.itemObject as BusinessEntities.BEEquipment), equipmentList);
			equipmentDetailScript.equipmentList = this;
			Common.SceneController.GetInstance ().PushPrefabWithName (equipmentDetail, Language.LanguageJP.EquipmentDetail_Title);
		}

		/// <summary>
		/// The controller raises onMoveInStart for every view, so events for other objects are
		/// ignored. The first move-in only clears isFirstLaunch; each later one resyncs through
		/// SortEquipmentCallback with a refresh, which rebinds rows or rebuilds when the item count
		/// changed.
		/// </summary>
		public void ViewMoveInStart(GameObject go)
		{
			if (go != this.gameObject) {
				return;
			}
			
			Common.SceneController.GetInstance().SetMainBackgroundImageType(Common.MainBackGroundImageType.CommonBg,false);
			
			if(isFirstLaunch){
				isFirstLaunch = false;
			}else{
				SortEquipmentCallback(this.SortType,true);
			}
		}

		void OnDestroy()
		{
			// Returns when no shared controller exists, so teardown does not go through
			// GetInstance; otherwise the handler added in Start is removed so the controller keeps
			// no reference to this destroyed component.
			if (Common.SceneController.sharedInstance == null) {
				return;
			}
			
			Common.SceneController.GetInstance().onMoveInStart -= ViewMoveInStart;
		}
	}
}
