/*
 * Lists the player's equipment of one filter type in a grid and lets them pick up to ten items to
 * sell, showing the summed price and handing the picked ids to a selling logic component. The
 * selection is held in two parallel lists, ids and row scripts, which stay the same length and
 * order because ItemHasBeenSelected indexes both with one counter. InitializeList rebuilds every
 * row as a coroutine, while RefreshList patches rows in place from the changed and removed ids
 * kept in PlayerSceneData; it runs when the view moves back in and after a sale. After either path
 * the grid is repositioned and a slot placeholder is put under the last row.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Game.BusinessEntities;
using Game.Language;
using Game.Scene.Common;

namespace Game.Scene.Equipment
{
	public class EquipmentSellList : EquipmentList
	{
		/// <summary>
		/// Selection cap: reaching 10 blocks every other eligible row, and dropping back to 9
		/// unblocks them.
		/// </summary>
		const int Sell_Equipment_Total_Count = 10;
		
		/// <summary>
		/// Selected rows, in the same order as equipmentSelectedIds; entry i here belongs to id i
		/// there.
		/// </summary>
		List<ListItem> equipmentSelectedList;
		List<int> equipmentSelectedIds;
		/// <summary>
		/// Placeholder row made by AddSlotItem; it is destroyed before each rebuild or patch so at
		/// most one exists.
		/// </summary>
		GameObject slotItem;
		/// <summary>
		/// Last sorted list fetched for the current type; the detail view receives it on a long
		/// press.
		/// </summary>
		List<BEEquipment> equipmentList;
		public EquipmentSellList()
		{
			equipmentSelectedIds = new List<int>();
			equipmentSelectedList = new List<ListItem>();
		}
		
		/// <summary>
		/// Subscribes ViewMoveInStart to the scene controller; OnDestroy removes the subscription.
		/// </summary>
		public override void Start ()
		{
			FootPanelShow (true, true);
			SetEquipmentType ();
			SceneController.GetInstance ().onMoveInStart += ViewMoveInStart;
			
			// Raises the coin title and label by 22 local units; each call to Start raises them
			// again.
			needCoinTitle.transform.localPosition = new Vector3 (needCoinTitle.transform.localPosition.x, 
			                                                         needCoinTitle.transform.localPosition.y + 22, 
			                                                         needCoinTitle.transform.localPosition.z);
			needCoinLabel.transform.localPosition = new Vector3 (needCoinLabel.transform.localPosition.x, 
			                                                    needCoinLabel.transform.localPosition.y + 22, 
			                                                    needCoinLabel.transform.localPosition.z);
		}
		/// <summary>
		/// Coroutine that destroys all rows and builds one row per equipment of the current type,
		/// keeping the selection lists and relinking kept entries to the new rows.
		/// </summary>
		public override System.Collections.IEnumerator InitializeList()
		{	
			SceneController.GetInstance().ShowCommunicationAnimation(true);
			
			// The sort saved by SortEquipmentCallback replaces whatever SortType was set before
			// this call, including the Rarity set by the filter handlers.
			if (PlayerPrefs.HasKey("EquipmentSellList_key"))
			{
				SortType = (SortType)PlayerPrefs.GetInt("EquipmentSellList_key");
			}
			
			// Waits while a render is already running, so overlapping filter clicks don't both
			// rebuild the grid at once.
			while (rendering)
			{
				yield return true;
			}
			// Set only after any running build finishes; cleared at the end so a waiting build can
			// start.
			rendering = true;
			
			int index = 0;
			
			//Clear ItemList
			ClearAllItems();
			
			// Grid children are cleared here and set again at the end from the new rows.
			grid.GetComponent<GALDETRAGrid>().MChildren = null;
			if (slotItem != null) 
			{
				Destroy(slotItem);
				slotItem = null; 
			}
			equipmentList = BEEquipmentDataManager.GetAllEquipments((EquipmentType)itemType);
			if (equipmentList != null && equipmentList.Count > 0) 
			{
				equipmentList = SortEquipmentList.SortUnitListOf (equipmentList,  sortType);        
				for (int i = 0; i < equipmentList.Count; i ++) 
				{
					BEEquipment equipment = equipmentList[i];
					
					if (equipment != null) 
					{
						GameObject item = (GameObject)Instantiate(Resources.Load("prefab/ListItem"));
						item.name = string.Format("equipment_{0}", i);
						item.transform.parent = grid.transform;
						item.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
						item.transform.localPosition = new Vector3(640.0f, 0.0f, 0.0f);
						
						ListItem itemScript = item.GetComponent<ListItem>();
						itemScript.SetItemData(equipment,itemType,sortType);
						itemScript.allowClick = true;
						// Besides the result, a match moves the selection entry to the end of both
						// lists and makes it point at this new row instead of the destroyed one.
						itemScript.isSelected = ItemHasBeenSelected(itemScript);
						
						// Rows with noHolder false or marked favorite get the same look
						// SetAllItemsEnabled(false) gives blocked rows (isSelected with the icon
						// hidden) and get no click callback, so they can never be sold.
						if (equipment.noHolder == false || equipment.is_favorite) 
						{
							itemScript.isSelected = true;
							itemScript.selectedIcon.gameObject.SetActive(false);
						}
						else 
						{
							itemScript.isSelected = false;
							itemScript.itemClickFunc = OnItemClickCallback;
						}	
						// With lastCheckTime 100 an item created at 150 is new and one created at
						// 80 is not; a lastCheckTime of 0 marks nothing new.
						itemScript.isNew = (lastCheckTime > 0 && equipment.createdTime > lastCheckTime) ? true : false;
						itemScript.itemPressFunc = OnItemPressCallback;
						itemList.Add(itemScript);
						
						// Yields a frame after every 30 rows: index reaches 30, exceeds 29 and
						// resets, so 95 rows yield after rows 30, 60 and 90.
						index ++;
						if (index > 29)
						{
							index = 0;
							yield return 1;
						}
					}
				}
				
				// AddSlotItem unsubscribes itself, so it runs once, on the next reposition.
				grid.onReposition += AddSlotItem;
				grid.repositionNow = true;
				
				List<GameObject> mChildren = new List<GameObject>();
				for(int i = 0; i < itemList.Count; i ++)
				{
					mChildren.Add(itemList[i].gameObject);
				}
				// Handed the rows in itemList order.
				grid.GetComponent<GALDETRAGrid>().MChildren = mChildren;
				
				ShowNoItemPanel(false, itemType);
			}
			else 
			{
				ShowNoItemPanel(true, itemType);
			}
			RefreshFootPanel();
			rendering = false;
			SceneController.GetInstance().ShowCommunicationAnimation (false);
		}
		
		/// <summary>
		/// Places the slot row 120 local units below the last row's position after repositioning;
		/// does nothing when there are no rows.
		/// </summary>
		void AddSlotItem()
		{
			grid.onReposition -= AddSlotItem;
			
			if (itemList.Count < 1)
			{
				return;
			}
			
			GameObject lastItem = itemList[itemList.Count - 1].gameObject;
			if (slotItem != null) 
			{
				Destroy(slotItem);
				slotItem = null; 
			}
			slotItem = (GameObject)Instantiate(Resources.Load("prefab/ListItemSlot"));
			slotItem.name = "equipment_slot";
			slotItem.transform.parent = grid.transform;
			slotItem.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			slotItem.transform.localPosition = new Vector3(lastItem.transform.localPosition.x, 
			                                               lastItem.transform.localPosition.y - 120.0f, 0.0f);
		}
		
		/// <summary>
		/// Applies pending changes from PlayerSceneData: rows whose id is in playerRemovedItemIds
		/// are destroyed and dropped from the selection, and the row matching playerChangedItemId
		/// is reloaded and locked or unlocked. With no changed id (-1) and no removed ids it does
		/// nothing.
		/// </summary>
		public  void RefreshList()
		{
			if (PlayerSceneData.GetInstance().playerChangedItemId != -1 || PlayerSceneData.GetInstance().playerRemovedItemIds.Count > 0)
			{
				if (slotItem != null) 
				{
					Destroy(slotItem);
					slotItem = null; 
				}
				
				// Removed rows are collected and taken out of itemList after the loop, since
				// removing inside the indexed loop would skip the next row.
				List<ListItem> deleteItems = new List<ListItem>();
				
				for (int i = 0; i < itemList.Count; i ++)
				{
					ListItem listItem = itemList[i];
					if (PlayerSceneData.GetInstance().playerRemovedItemIds.Contains(listItem.itemObject.id)) 
					{
						Destroy(listItem.gameObject);
						// Pending removals are cleared again after the loop, so this only shrinks
						// the list while it is being walked.
						PlayerSceneData.GetInstance().playerRemovedItemIds.Remove(listItem.itemObject.id);
						deleteItems.Add(listItem);
						if (equipmentSelectedIds.Contains(listItem.itemObject.id))
						{
							equipmentSelectedIds.Remove(listItem.itemObject.id);
							equipmentSelectedList.Remove(listItem);
							// Leaving a full selection (10 to 9) unblocks the rest.
							if (equipmentSelectedList.Count == Sell_Equipment_Total_Count - 1)
							{
								SetAllItemsEnabled(true);
							}
						}
						
						if (PlayerSceneData.GetInstance().playerChangedItemId == listItem.itemObject.id)
						{
							PlayerSceneData.GetInstance().playerChangedItemId = -1;
						}
						
					}
					else if (listItem.itemObject.id == PlayerSceneData.GetInstance().playerChangedItemId)
					{
						// Reloads the changed equipment by id and its current type, then refreshes
						// the row's data.
						BEEquipment selectedEquipment = BEEquipment.EquipmentFromIdAndType(PlayerSceneData.GetInstance().playerChangedItemId, (listItem.itemObject as BEEquipment).type);
						listItem.SetItemData(selectedEquipment,itemType,sortType);
						listItem.isSelected = ItemHasBeenSelected(listItem);
						// A row whose equipment now has noHolder false is dropped from the
						// selection and locked with no click callback; a favorite is handled the
						// same way below.
						if (selectedEquipment.noHolder == false) 
						{
							if (equipmentSelectedIds.Contains(listItem.itemObject.id))
							{
								equipmentSelectedIds.Remove(listItem.itemObject.id);
								equipmentSelectedList.Remove(listItem);
								if (equipmentSelectedList.Count == Sell_Equipment_Total_Count - 1)
								{
									SetAllItemsEnabled(true);
								}
							}
							listItem.isSelected = true;
							listItem.selectedIcon.gameObject.SetActive(false);
							listItem.itemClickFunc = null;
						}
						else if (selectedEquipment.is_favorite) 
						{
							if (equipmentSelectedIds.Contains(listItem.itemObject.id))
							{
								equipmentSelectedIds.Remove(listItem.itemObject.id);
								equipmentSelectedList.Remove(listItem);
								if (equipmentSelectedList.Count == Sell_Equipment_Total_Count - 1)
								{
									SetAllItemsEnabled(true);
								}
							}
							
							listItem.isSelected = true;
							listItem.selectedIcon.gameObject.SetActive(false);
							listItem.itemClickFunc = null;
						}
						else
						{
							listItem.isSelected = false;
							listItem.itemClickFunc = OnItemClickCallback;
							// The row is eligible again; if the selection is already full it is
							// blocked along with the others.
							if (equipmentSelectedList.Count == Sell_Equipment_Total_Count)
							{
								SetAllItemsEnabled(false);
							}
						}
						PlayerSceneData.GetInstance().playerChangedItemId = -1;
					}
				}
				// Filter buttons stay disabled while anything is selected; with nothing selected
				// SetEquipmentType restores them and all rows are unblocked.
				if (equipmentSelectedList.Count > 0)
				{
					SetFilterButtonStateWhenEquipmentSelected(false);
				}
				else
				{
					SetEquipmentType();
					SetAllItemsEnabled(true);
				}
				foreach (var item in deleteItems)
				{
					itemList.Remove(item);
				}
				PlayerSceneData.GetInstance().playerRemovedItemIds.Clear();
				if (itemList.Count > 0)
				{
					ShowNoItemPanel(false, itemType);
				}
				else 
				{
					ShowNoItemPanel(true, itemType);
				}
				RefreshFootPanel();
				
				// Repositions the grid and re-adds the slot row, as InitializeList does.
				grid.onReposition += AddSlotItem;
				grid.repositionNow = true;
				
				List<GameObject> mChildren = new List<GameObject>();
				for(int i = 0; i < itemList.Count; i ++)
				{
					mChildren.Add(itemList[i].gameObject);
				}
				
				grid.GetComponent<GALDETRAGrid>().MChildren = mChildren;
				
			}
		}
		
		#region Sort
		/// <summary>
		/// Stores the sort and re-enables the sort button; with needRefresh false nothing else
		/// happens. The sort is saved to PlayerPrefs only when the type has equipment.
		/// </summary>
		public override void SortEquipmentCallback(SortType type, bool needRefresh)
		{
			SortType = type;
			btnSort.GetComponent<BoxCollider>().enabled = true;
			
			if (!needRefresh)
			{
				return;
			}
			
			equipmentList = BEEquipmentDataManager.GetAllEquipments((EquipmentType)itemType);
			if (equipmentList != null && equipmentList.Count > 0) 
			{
				equipmentList = SortEquipmentList.SortUnitListOf (equipmentList,  sortType);
				PlayerPrefs.SetInt("EquipmentSellList_key", (int)sortType);
				// A count change means rows were added or removed elsewhere, so the whole grid is
				// rebuilt instead of reusing rows.
				if (equipmentList.Count != itemList.Count)
				{
					StartCoroutine(InitializeList());
					return;
				}
				for(int i = 0; i < equipmentList.Count; i ++)
				{
					BEEquipment equipment = equipmentList[i];
					if (equipment != null) 
					{
						// Reuses existing rows by position; the freshly fetched list has the same
						// count as itemList here.
						ListItem itemScript = itemList[i];
						if (itemScript != null)
						{
							// Callbacks are reset first and reassigned below by the same
							// eligibility rules as InitializeList.
							itemScript.isSelected = false;
							itemScript.itemClickFunc = null;
							itemScript.itemPressFunc = null;
							itemScript.SetItemData(equipment, itemType, sortType);
							itemScript.allowClick = true;
							itemScript.isSelected = ItemHasBeenSelected(itemScript);
							
							if (equipment.noHolder == false || equipment.is_favorite) 
							{
								itemScript.isSelected = true;
								itemScript.selectedIcon.gameObject.SetActive(false);
							}
							else 
							{
								itemScript.itemClickFunc = OnItemClickCallback;
							}
							itemScript.isNew = (lastCheckTime > 0 && equipment.createdTime > lastCheckTime) ? true : false;
							itemScript.itemPressFunc = OnItemPressCallback;
						}
					}
					
				}
				ShowNoItemPanel(false, itemType);
			}
			else 
			{
				ShowNoItemPanel(true, itemType);
			}
		}
		#endregion
		
		/// <summary>
		/// Sums the price of every selected row for the coin label and shows the count as "n/10".
		/// The owned label shows rows in this list, total equipment and inventory capacity, with
		/// inline color tags when the total exceeds capacity, e.g. 8 rows, 105 total, capacity 100
		/// gives 8(105)/100 highlighted.
		/// </summary>
		void RefreshFootPanel()
		{
			int allPrice = 0;            
			for(int i = 0; i < equipmentSelectedList.Count; i ++)
			{
				ListItem item = equipmentSelectedList[i];
				allPrice += (item.itemObject as BEEquipment).price;
			}
			
			getExpLabel.gameObject.SetActive (false);
			getExpTitle.gameObject.SetActive (false);
			
			selectedCountLabel.text = string.Format("{0}/{1}", equipmentSelectedList.Count, Sell_Equipment_Total_Count);
			needCoinLabel.text = string.Format("{0}", TextFormatter.CommaSeperatedNumberFromInt(allPrice));
			if (BEEquipmentDataManager.GetAllEquipments(EquipmentType.Default).Count > BEInventoryManager.GetEquipmentInventoryCount ()._total_amount)
			{
				lblOwnNum.color = Color.white;
				lblOwnNum.text = string.Format ("[1a8395]{0}[-][e60012]({1})[-][1a8395]/{2}[-]", itemList.Count, BEEquipmentDataManager.GetAllEquipments(EquipmentType.Default).Count, BEInventoryManager.GetEquipmentInventoryCount ()._total_amount);
			}
			else
			{
				lblOwnNum.color = new Color(0.1019608f,0.5137255f,0.5843138f);
				lblOwnNum.text = string.Format ("{0}({1})/{2}", itemList.Count, BEEquipmentDataManager.GetAllEquipments(EquipmentType.Default).Count, BEInventoryManager.GetEquipmentInventoryCount ()._total_amount);
			}
			
			// Decide and cancel are clickable only while something is selected.
			if (equipmentSelectedList.Count > 0)
			{
				btnDecide.GetComponent<UISprite>().spriteName = "commonSelectBtn_left";
				btnCancel.GetComponent<UISprite>().spriteName = "commonSelectBtn_right";
				btnDecide.GetComponent<BoxCollider>().enabled = true;
				btnCancel.GetComponent<BoxCollider>().enabled = true;
			}
			else
			{
				btnDecide.GetComponent<UISprite>().spriteName = "commonBtnsmall_left_disabled";
				btnCancel.GetComponent<UISprite>().spriteName = "commonBtnsmall_right_disabled";
				btnDecide.GetComponent<BoxCollider>().enabled = false;
				btnCancel.GetComponent<BoxCollider>().enabled = false;
				
			}
			
		}
		
		#region filter
		/// <summary>
		/// Each filter handler switches the type, sets Rarity sort and rebuilds the list.
		/// </summary>
		protected override void OnBtnWeaponFilterClicked(GameObject button) 
		{
			base.OnBtnWeaponFilterClicked (button);
			
			itemType = ItemType.Weapon;
			SetEquipmentType ();
			SortType = Game.Scene.SortType.Rarity;
			
			StartCoroutine (InitializeList ());
		}
		
		protected override void OnBtnArmorFilterClicked(GameObject button) 
		{
			base.OnBtnArmorFilterClicked (button);
			
			itemType = ItemType.Armor;
			SetEquipmentType ();
			SortType = Game.Scene.SortType.Rarity;
			
			
			StartCoroutine (InitializeList ());
		}
		
		protected override void OnBtnAccessoryFilterClicked(GameObject button) 
		{
			base.OnBtnAccessoryFilterClicked (button);
			itemType = ItemType.Accessory;
			SetEquipmentType ();
			SortType = Game.Scene.SortType.Rarity;
			StartCoroutine (InitializeList ());
		}
		#endregion
		/// <summary>
		/// Toggles a row in or out of the selection; it is attached only to eligible rows. A click
		/// on an unselected row while 10 are selected changes nothing but the foot panel refresh.
		/// </summary>
		public override void OnItemClickCallback(ListItem item)
		{
			if (ItemIsSelected(item)) 
			{
				equipmentSelectedIds.Remove(item.itemObject.id);
				equipmentSelectedList.Remove(item);
				item.isSelected = false;
				if (equipmentSelectedList.Count == Sell_Equipment_Total_Count - 1)
				{
					SetAllItemsEnabled(true);
				}
			}
			else if (equipmentSelectedList.Count < Sell_Equipment_Total_Count)
			{
				equipmentSelectedIds.Add(item.itemObject.id);
				equipmentSelectedList.Add(item);
				item.isSelected = true;
				if (equipmentSelectedList.Count == Sell_Equipment_Total_Count)
				{
					SetAllItemsEnabled(false);
				}
			}
			
			RefreshFootPanel();
			if (equipmentSelectedList.Count > 0)
			{
				SetFilterButtonStateWhenEquipmentSelected(false);
			}
			else
			{
				SetEquipmentType();
			}
		}
		
		/// <summary>
		/// Touches only eligible rows not in the selection: true gives them the normal look, false
		/// the blocked look; selected and locked rows are left unchanged.
		/// </summary>
		void SetAllItemsEnabled(bool enabled)
		{
			if (enabled)
			{
				foreach (var item in itemList)
				{
					BEEquipment itemEquipment = item.itemObject as BEEquipment;
					if (!equipmentSelectedList.Contains(item) && itemEquipment.noHolder && !itemEquipment.is_favorite)
					{
						item.isSelected = false;
						item.selectedIcon.gameObject.SetActive(false);
					}
				}
			}
			else
			{
				foreach (var item in itemList)
				{
					BEEquipment itemEquipment = item.itemObject as BEEquipment;
					if (!equipmentSelectedList.Contains(item) && itemEquipment.noHolder && !itemEquipment.is_favorite)
					{
						item.isSelected = true;
						item.selectedIcon.gameObject.SetActive(false);
					}
				}
			}
		}
		
		/// <summary>
		/// A long press opens the detail view for the row, passing the full sorted list and this
		/// list.
		/// </summary>
		void OnItemPressCallback(ListItem item)
		{
			GameObject detailGo = (GameObject)Instantiate(Resources.Load("prefab/equipmentDetail"));
			detailGo.name = "equipmentDetail";
			EquipmentDetail detailScript = detailGo.GetComponent<EquipmentDetail>();
			detailScript.fromUnitCompose = true;
			
			detailScript.SetEquipment(item.itemObject as BEEquipment, 
			                          equipmentList);
			
			detailScript.equipmentList = this;
			
			SceneController.GetInstance().PushPrefabWithName(detailGo, 
			                                                 LanguageJP.EquipmentDetail_Title, false);
		}
		
		/// <summary>
		/// Every listed type enables or disables all three filter colliders; any other type leaves
		/// them unchanged.
		/// </summary>
		void SetFilterButtonStateWhenEquipmentSelected(bool enabled)
		{
			switch(itemType)
			{
			case ItemType.Weapon:
				btnWeaponFilter.gameObject.GetComponent<BoxCollider>().enabled = enabled;
				btnArmorFilter.gameObject.GetComponent<BoxCollider>().enabled = enabled;
				btnAccessoryFilter.gameObject.GetComponent<BoxCollider>().enabled = enabled;
				break;
			case ItemType.Armor:
				btnWeaponFilter.gameObject.GetComponent<BoxCollider>().enabled = enabled;
				btnArmorFilter.gameObject.GetComponent<BoxCollider>().enabled = enabled;
				btnAccessoryFilter.gameObject.GetComponent<BoxCollider>().enabled = enabled;
				break;
			case ItemType.Accessory:
				btnWeaponFilter.gameObject.GetComponent<BoxCollider>().enabled = enabled;
				btnArmorFilter.gameObject.GetComponent<BoxCollider>().enabled = enabled;
				btnAccessoryFilter.gameObject.GetComponent<BoxCollider>().enabled = enabled;
				break;
			default:
				break;
			}
		}
		
		
		/// <summary>
		/// Matches by row reference, so a rebuilt row with the same id is not found here.
		/// </summary>
		bool ItemIsSelected(ListItem item)
		{
			bool result = false;
			for(int i = 0; i < equipmentSelectedList.Count; i ++)
			{
				if (equipmentSelectedList[i] == item)
				{
					result = true;
					break;
				}
			}
			return result;
		}
		/// <summary>
		/// Finds the selection entry by id, then moves it to the end of both lists with the new row
		/// in place of the old one, keeping indices aligned. Example: ids [5,8,9] and item id 8
		/// give ids [5,9,8] with the new row last in the row list.
		/// </summary>
		bool ItemHasBeenSelected(ListItem item)
		{
			bool result = false;
			for(int i = 0; i < equipmentSelectedIds.Count; i++)
			{
				int id = equipmentSelectedIds[i];
				ListItem itemInSelectedList = equipmentSelectedList[i];
				if (id == item.itemObject.id)
				{
					equipmentSelectedIds.Remove(id);
					equipmentSelectedIds.Add(id);
					equipmentSelectedList.Remove(itemInSelectedList);
					equipmentSelectedList.Add(item);
					result = true;
					break;
				}
			}
			return result;
		}
		
		/// <summary>
		/// Walks backwards because entries are removed while iterating; afterwards every row and
		/// filter button is enabled.
		/// </summary>
		protected override void OnBtnCancelClicked(GameObject button) 
		{
			for (int i = equipmentSelectedList.Count - 1; i >= 0; i--)
			{
				ListItem item = equipmentSelectedList[i];
				if (item != null)
				{
					item.isSelected = false;
					
					equipmentSelectedIds.Remove(item.itemObject.id);
					equipmentSelectedList.Remove(item);
				}
			}
			SetAllItemsEnabled(true);
			SetFilterButtonStateWhenEquipmentSelected(true);
			RefreshFootPanel();
		}
		
		/// <summary>
		/// Opens the confirm popup with the selected rows; its buttons come back to OnSellCallback.
		/// </summary>
		protected override void OnBtnDecideClicked(GameObject button) 
		{
			if (equipmentSelectedList.Count > 0)
			{
				
				GameObject sellConfirmObj = (GameObject)Instantiate(Resources.Load("prefab/equipmentSellConfirm"));
				sellConfirmObj.name = "sellConfirm";
				sellConfirmObj.transform.localPosition = new Vector3(0, 0, 0);
				sellConfirmObj.transform.localScale = new Vector3(1, 1, 1);
				
				EquipmentSellConfirm sellConfirmScript =  sellConfirmObj.GetComponent<EquipmentSellConfirm>();
				sellConfirmScript.itemType = itemType;
				sellConfirmObj.GetComponent<EquipmentSellConfirm>().ShowSelecedList(equipmentSelectedList);
				sellConfirmObj.GetComponent<EquipmentSellConfirm>().clickEvent = OnSellCallback;
				SceneController.GetInstance().PushInWindowPopup
					(sellConfirmObj, new Vector3(0, 0, 0), new Vector3(1, 1, 1), null, false);
				
			}
		}
		
		/// <summary>
		/// Cancel closes the popup; confirm collects the selected ids and adds a selling logic
		/// component whose result arrives in OnSellSuccessfull.
		/// </summary>
		public void OnSellCallback(PopupButtonType buttonType)
		{
			if (buttonType == PopupButtonType.ButtonTypeCancel)
			{
				SceneController.GetInstance().ClosePopup(false);
			}
			else if (buttonType == PopupButtonType.ButtonTypeConfirm)
			{
				List<int> sellItemIds = new List<int>();
				for (int i = 0; i < equipmentSelectedList.Count; i ++)
				{
					ListItem item = equipmentSelectedList[i];
					if (item != null)
					{
						sellItemIds.Add(item.itemObject.id);
					}
				}
				
				
				BELEquipmentSellingLogic logic = base.gameObject.AddComponent<BELEquipmentSellingLogic>();
				logic._equipmentToBeSold = sellItemIds;
				logic.functionDel = OnSellSuccessfull;
				logic._type = (EquipmentType)itemType;
				logic.launch = true;
			}
		}
		
		/// <summary>
		/// Removes the selling component that called back. On success obj is cast to the int shown
		/// in the result message; on failure nothing is shown here.
		/// </summary>
		public void OnSellSuccessfull(bool succeed, System.Object obj)
		{
			BELEquipmentSellingLogic logic = base.gameObject.GetComponent<BELEquipmentSellingLogic>();
			if(logic != null)
			{
				GameObject.DestroyObject(logic);
			}
			string message = string.Empty;
			if (succeed)
			{
				message = string.Format(LanguageJP.EquipmentSell_Result, TextFormatter.CommaSeperatedNumberFromInt((int)obj));
				SceneController.GetInstance ().UpdatePlayerData ();
				getExpLabel.text = string.Format("{0}", 0);
				needCoinLabel.text = string.Format("{0}/{1}", 
				                                   BEEquipmentDataManager.GetAllEquipments((EquipmentType)itemType).Count,
				                                   BEInventoryManager.GetEquipmentInventoryCount ()._total_amount);
				SceneController.GetInstance().ShowMessagePopup(1, 
				                                               LanguageJP.EquipmentSell_Title, 
				                                               message, 
				                                               RequestSuccessful);
			}
		}
		
		/// <summary>
		/// Marks every sold id as removed in PlayerSceneData, clears the selection, then lets
		/// RefreshList destroy those rows before closing all popups.
		/// </summary>
		public void RequestSuccessful(PopupButtonType buttonType)
		{
			PlayerSceneData.GetInstance().playerRemovedItemIds.Clear();
			for (int i = 0; i < equipmentSelectedList.Count; i ++)
			{
				ListItem item = equipmentSelectedList[i];
				PlayerSceneData.GetInstance().playerRemovedItemIds.Add(item.itemObject.id);
			}
			equipmentSelectedIds.Clear();
			equipmentSelectedList.Clear();
			SetEquipmentType();
			
			RefreshList();
			SceneController.GetInstance().CloseAllPopup();
		}
		/// <summary>
		/// Ignores move-ins of other views. The first move-in only clears stale removals; later
		/// ones apply pending changes.
		/// </summary>
		public void ViewMoveInStart(GameObject go)
		{
			if (go != gameObject)
			{
				return;
			}
			SceneController.GetInstance().SetMainBackgroundImageType(MainBackGroundImageType.CommonBg, false, 0);
			if(isFirstLaunch)
			{
				isFirstLaunch = false;
				PlayerSceneData.GetInstance().playerRemovedItemIds.Clear();
			}
			else
			{
				RefreshList();
			}
		}
		
		/// <summary>
		/// Unsubscribes only while the scene controller still exists.
		/// </summary>
		void OnDestroy()
		{
			if (SceneController.sharedInstance == null) 
			{
				return;
			}
			SceneController.GetInstance().onMoveInStart -= ViewMoveInStart;
		}
	}
}
