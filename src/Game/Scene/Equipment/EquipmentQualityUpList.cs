/*
 * Lists every owned equipment of the current type so it can be picked for quality-up. Items that
 * cannot be upgraded are greyed out. A click opens the quality-up screen and a press opens the
 * detail screen. InitializeList is a coroutine that rebuilds all rows in the sort order saved in
 * PlayerPrefs. SortEquipmentCallback reuses the existing rows when their count still matches and
 * rebuilds them otherwise. RefreshList applies the removals and the single change recorded in
 * PlayerSceneData without a rebuild. A scene move-in handler, added in Start and removed in
 * OnDestroy, re-sorts the list each time the view returns.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Game.BusinessEntities;
using Game.Scene;
using Game.Scene.Common;
using Game.Scene.Tutorial;
using Game.Language;

namespace Game.Scene.Equipment
{
	public class EquipmentQualityUpList : EquipmentList {

		#region QualityUp
		/// <summary>
		/// The most recently fetched and sorted equipment; it is also handed to the detail screen.
		/// </summary>
		private List<BEEquipment>		equipmentList;
		public EquipmentQualityUpList()
		{
			itemType = ItemType.Weapon;
		}
		
		public override void Start () 
		{
			FootPanelShow(false, true);
			SetEquipmentType();
			SetFilterButtonState(BaseList.FilterButtonState.ShowNone);
			AddMoveEventHandler();
		}

		/// <summary>
		/// Opens the equipmentSort popup set up for quality-up with the current type and sort. Its
		/// result comes back through SortEquipmentCallback.
		/// </summary>
		protected override void OnBtnSortClicked(GameObject button)
		{
			base.OnBtnSortClicked (button);
			GameObject sortCell		= (GameObject)Instantiate(Resources.Load("prefab/equipmentSort"));
			sortCell.name = "equipmentSort";

			sortCell.transform.localPosition = new Vector3(0, 0, 0);
			sortCell.transform.localScale = new Vector3(1, 1, 1);

			EquipmentSort sort = sortCell.GetComponent<EquipmentSort>();
			sort.sortType = sortType;
			sort.isGetTime = true;
			sort.SetEquipmentSortType(this.itemType);
			sort.sortCallback = SortEquipmentCallback;
			sort.isQualityUp = true; //QualityUp list

			SceneController.GetInstance().PushInWindowPopup(sortCell,new Vector3(0,0,0),new Vector3(1,1,1),null);
		}

		/// <summary>
		/// Re-enables the sort button's collider even when no refresh is requested. In that case
		/// only the sort value changes and the rows stay as they are. A refresh with items present
		/// saves the sort under the key that InitializeList reads back.
		/// </summary>
		public override void SortEquipmentCallback(SortType type, bool needRefresh)
		{
			this.SortType			= type;
			btnSort.GetComponent<BoxCollider>().enabled = true;

			if(!needRefresh) return;

			equipmentList = BEEquipmentDataManager.GetAllEquipments((EquipmentType)itemType);

			if (equipmentList != null && equipmentList.Count > 0) {
				equipmentList = SortEquipmentList.SortUnitListOf (equipmentList, sortType);

				PlayerPrefs.SetInt ("EquipmentQualityUpList_key", (Int32)sortType);

				if (equipmentList.Count != itemList.Count) {
					StartCoroutine (InitializeList ());
					return;
				}

				for (int i = 0; i < equipmentList.Count; i++) {
					BEEquipment equipment		= equipmentList[i];

					if (equipment == null) continue;
					
					// The sort refresh reuses the existing rows by index and does not create or
					// remove any; a row count that differs from the fetched list rebuilds it above.
					ListItem itemScript			= itemList[i];
					if (itemScript == null) continue;
					
					// The press handler is cleared before the row is refilled and set again below.
					itemScript.itemPressFunc 	= null;
					itemScript.SetItemData (equipment,itemType,sortType);
					itemScript.allowClick		= true;
					if(equipment.CanQualityUp())
					{
						itemScript.isSelected = false;
						itemScript.itemClickFunc = OnItemClickCallback;
					}
					else
					{
						// Items that cannot be upgraded are marked selected to grey them out, but
						// the tick icon is hidden so they do not look chosen. Their old click
						// handler is cleared here.
						itemScript.isSelected = true;
						itemScript.itemClickFunc = null;
						itemScript.selectedIcon.gameObject.SetActive(false);
					}
					itemScript.itemPressFunc = OnItemPressCallback;

					// During the inventory tutorial, this records the row index of the equipment
					// the tutorial points to.
					if(TutorialController.TutorialSecond(TutorialSecondPageType.InventoryTop))
					{
						if(TutorialInventory.Instance.equipmentProduceId == equipment.id)
						{
							TutorialInventory.Instance.equipmentProduceSelectIndex = i;
						}
					}

				}
				ShowNoItemPanel(false,itemType);
			} else {
				ShowNoItemPanel (true,itemType);
			}
		}

		/// <summary>
		/// A build that is already running makes this wait. The saved sort, or EquipmentQualityUpLv
		/// when none is saved, replaces whatever SortType was before.
		/// </summary>
		public override IEnumerator InitializeList()
		{
			SceneController.GetInstance().ShowCommunicationAnimation(true);
			if (PlayerPrefs.HasKey ("EquipmentQualityUpList_key")) {
				SortType = (SortType)PlayerPrefs.GetInt ("EquipmentQualityUpList_key");
			} else {
				SortType = SortType.EquipmentQualityUpLv;
			}
			// If a build is already running, this waits until it finishes, so two builds do not
			// overlap.
			while(rendering) yield return true;
			rendering				= true;
			int index = 0;

			ClearAllItems();
			// The grid's child list is emptied during the rebuild and set again from the new rows
			// at the end.
			grid.GetComponent<GALDETRAGrid>().MChildren = null;

			equipmentList = BEEquipmentDataManager.GetAllEquipments((EquipmentType)itemType);
			
			if (equipmentList != null && equipmentList.Count > 0) {
				equipmentList = SortEquipmentList.SortUnitListOf (equipmentList, sortType);
				for (int i = 0; i < equipmentList.Count; i++) {
					BEEquipment equipment				= equipmentList[i];
					
					GameObject item		= (GameObject)Instantiate(Resources.Load("prefab/ListItem"));
					item.name					= string.Format ("equipment_{0}", i);
					item.transform.parent		= grid.transform;
					item.transform.localScale	= new Vector3(1,1,1);
					item.transform.localPosition = new Vector3(640,0,0);
					ListItem itemScript = item.GetComponent<ListItem>();
					itemScript.SetItemData (equipment,itemType,sortType);
					itemScript.allowClick		= true;

					if(equipment.CanQualityUp())
					{
						itemScript.isSelected = false;
						itemScript.itemClickFunc = OnItemClickCallback;
					}
					else
					{
						itemScript.isSelected = true;
						itemScript.selectedIcon.gameObject.SetActive(false);
					}
					itemScript.itemPressFunc = OnItemPressCallback;
					itemList.Add(itemScript);

					index ++;
					// Yields a frame after every 30 rows. Example: 65 items are built over three
					// frames, with pauses after the 30th and the 60th row.
					if(index > 29) 
					{
						index = 0;
						yield return 1;
					}
				}
				ShowNoItemPanel(false,itemType);
			} else {
				ShowNoItemPanel (true,itemType);
			}

			// The label shows rows shown, then all equipment owned in parentheses, then the
			// inventory capacity. Example: 12 rows, 105 owned and capacity 100 give "12(105)/100".
			// Because 105 exceeds 100, the label uses color markup with the middle value in a
			// separate color.
			if(BEEquipmentDataManager.GetAllEquipments(EquipmentType.Default).Count > BEInventoryManager.GetEquipmentInventoryCount()._total_amount)
			{
				lblOwnNum.color = Color.white;
				lblOwnNum.text		= string.Format("[1a8395]{0}[-][e60012]({1})[-][1a8395]/{2}[-]", itemList.Count, BEEquipmentDataManager.GetAllEquipments(EquipmentType.Default).Count , BEInventoryManager.GetEquipmentInventoryCount()._total_amount);
			}
			else
			{
				lblOwnNum.color = new Color(26f/255f,131f/255f,149f/255f);
				lblOwnNum.text		= string.Format("{0}({1})/{2}", itemList.Count, BEEquipmentDataManager.GetAllEquipments(EquipmentType.Default).Count , BEInventoryManager.GetEquipmentInventoryCount()._total_amount);
			}

			grid.repositionNow = true;

			List<GameObject> _mChildren = new List<GameObject> ();
			for (int i = 0; i < itemList.Count; i++) {
				_mChildren.Add (itemList [i].gameObject);
			}
			grid.GetComponent<GALDETRAGrid> ().MChildren = _mChildren;
			
			SetEquipmentType();


			rendering = false;
			SceneController.GetInstance().ShowCommunicationAnimation(false);
		}

		/// <summary>
		/// Does nothing unless a changed id is set or removals are pending. Removed rows are
		/// destroyed and their ids are taken off the pending set; ids with no matching row stay
		/// pending. The changed row is reloaded by id and type, and this path also sets allowClick
		/// to false on rows that cannot be upgraded. The changed marker is reset only when a row
		/// matches it.
		/// </summary>
		public void RefreshList()
		{
			if(PlayerSceneData.GetInstance().playerChangedItemId != -1 || PlayerSceneData.GetInstance().playerRemovedItemIds.Count > 0)
			{
				List<ListItem>	removeListItem = new List<ListItem>();
				for(int i = 0; i < itemList.Count; ++i)
				{
					ListItem listItem = itemList[i];
					if(PlayerSceneData.GetInstance().playerRemovedItemIds.Contains(listItem.itemObject.id))
					{
						UnityEngine.Object.Destroy(listItem.gameObject);
						PlayerSceneData.GetInstance().playerRemovedItemIds.Remove(listItem.itemObject.id);
						removeListItem.Add(listItem);
						// A row that is removed and also marked changed clears the change marker,
						// since no row is left to reload.
						if(PlayerSceneData.GetInstance().playerChangedItemId == listItem.itemObject.id)
						{
							PlayerSceneData.GetInstance().playerChangedItemId = -1;
						}
					}
					else if(listItem.itemObject.id == PlayerSceneData.GetInstance().playerChangedItemId)
					{
						BEEquipment equipment = BEEquipment.EquipmentFromIdAndType(PlayerSceneData.GetInstance().playerChangedItemId, (listItem.itemObject as BEEquipment).type);
						listItem.SetItemData(equipment,itemType,sortType);	
						if(equipment.CanQualityUp())
						{
							listItem.isSelected = false;
							listItem.allowClick		= true;
							listItem.itemClickFunc = OnItemClickCallback;
						}
						else
						{
							listItem.allowClick		= false;
							listItem.isSelected = true;
							listItem.selectedIcon.gameObject.SetActive(false);
						}

						PlayerSceneData.GetInstance().playerChangedItemId = -1;
					}
				}
				// Rows are taken out of itemList only after the loop, so the indices stay valid
				// while it runs.
				for(int i = 0; i < removeListItem.Count; ++i)
				{
					itemList.Remove(removeListItem[i]);
				}
				
				if(BEEquipmentDataManager.GetAllEquipments(EquipmentType.Default).Count > BEInventoryManager.GetEquipmentInventoryCount()._total_amount)
				{
					lblOwnNum.color = Color.white;
					lblOwnNum.text = string.Format("[1a8395]{0}[-][e60012]({1})[-][1a8395]/{2}[-]", itemList.Count, BEEquipmentDataManager.GetAllEquipments(EquipmentType.Default).Count , BEInventoryManager.GetEquipmentInventoryCount()._total_amount);
				}
				else
				{
					lblOwnNum.color = new Color(26f/255f,131f/255f,149f/255f);
					lblOwnNum.text = string.Format("{0}({1})/{2}", itemList.Count, BEEquipmentDataManager.GetAllEquipments(EquipmentType.Default).Count , BEInventoryManager.GetEquipmentInventoryCount()._total_amount);
				}
				grid.repositionNow = true;

				List<GameObject> _mChildren = new List<GameObject> ();
				for (int i = 0; i < itemList.Count; i++) {
					_mChildren.Add (itemList [i].gameObject);
				}
				grid.GetComponent<GALDETRAGrid> ().MChildren = _mChildren;
			}
		}
		#endregion

		#region MoveEventHandle
		private void AddMoveEventHandler()
		{
			SceneController.GetInstance().onMoveInStart += OnViewMoveInStart;
		}
		
		private void RemoveMoveEventHandler()
		{
			// Skips unsubscribing when no shared SceneController exists.
			if (SceneController.sharedInstance == null)		return;
			SceneController.GetInstance().onMoveInStart -= OnViewMoveInStart;
		}
		
		/// <summary>
		/// Ignores move-ins of other views. The first move-in only clears isFirstLaunch. Each later
		/// one re-sorts with a refresh, which reuses the rows or rebuilds them if the count
		/// changed.
		/// </summary>
		private void OnViewMoveInStart(GameObject go)
		{
			if(this.gameObject != go)			return;
			SceneController.GetInstance().SetMainBackgroundImageType(MainBackGroundImageType.CommonBgWithShadow,false,0);

			if(isFirstLaunch) isFirstLaunch = false;
			else SortEquipmentCallback(SortType,true);
		}
		
		void OnDestroy()
		{
			if(SceneController.sharedInstance == null)			return ;
			RemoveMoveEventHandler();
		}
		#endregion

		/// <summary>
		/// Opens the detail screen with the pressed equipment, the whole current list and a
		/// reference back to this list.
		/// </summary>
		private void OnItemPressCallback(ListItem item)
		{
			GameObject equipmentDetailCell		= (GameObject)Instantiate(Resources.Load("prefab/equipmentDetail"));
			equipmentDetailCell.name = "equipmentDetail";
			EquipmentDetail detail = equipmentDetailCell.GetComponent<EquipmentDetail>();
			detail.SetEquipment (item.itemObject as BEEquipment, equipmentList);
			detail.equipmentList = this;
			SceneController.GetInstance ().PushPrefabWithName (equipmentDetailCell, 
			                                                   LanguageJP.EquipmentDetail_Title,
			                                                   false);
		}

		/// <summary>
		/// Pushes the quality-up screen first and then gives it the clicked equipment as its base.
		/// </summary>
		public virtual void OnItemClickCallback(ListItem item)
		{
			BEEquipment equipment		= item.itemObject as BEEquipment;

			GameObject cell				= (GameObject)Instantiate(Resources.Load("prefab/equipmentQualityUp"));
			cell.name					= "equipmentQualityUp";

			SceneController.GetInstance ().PushPrefabWithName (cell, 
			                                                   LanguageJP.EquipmentEvolution_Title,
			                                                   false);

			EquipmentQualityUp qualityUp = cell.GetComponent<EquipmentQualityUp>();
			qualityUp.SetBaseEquipment(equipment);
		}

		/// <summary>
		/// Each filter button switches the equipment type, resets the sort and rebuilds. The saved
		/// sort in PlayerPrefs, if there is one, then overrides this reset inside InitializeList.
		/// </summary>
		protected override void OnBtnWeaponFilterClicked(GameObject button) 
		{
			base.OnBtnWeaponFilterClicked (button);
			itemType = ItemType.Weapon;
			SetEquipmentType ();
			SortType = SortType.EquipmentQualityUpLv;
			StartCoroutine (InitializeList ());
		}
		
		protected override void OnBtnArmorFilterClicked(GameObject button)
		{
			base.OnBtnArmorFilterClicked (button);
			itemType = ItemType.Armor;
			SetEquipmentType ();
			SortType = SortType.EquipmentQualityUpLv;
			StartCoroutine (InitializeList ());
		}
		
		protected override void OnBtnAccessoryFilterClicked(GameObject button)
		{
			base.OnBtnAccessoryFilterClicked (button);
			itemType = ItemType.Accessory;
			SetEquipmentType ();
			SortType = SortType.EquipmentQualityUpLv;
			StartCoroutine (InitializeList ());
		}
		
	}
}
