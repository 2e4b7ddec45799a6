/*
 * Lists the player's equipment of one type for enhancement, building on EquipmentList's filter,
 * sort and tile plumbing. InitializeList builds one ListItem tile per equipment in the saved sort
 * order. SortEquipmentCallback rewrites those tiles in place after a sort change, and RefreshList
 * applies the removals and changes recorded in PlayerSceneData when the view comes back. Tiles
 * below max level open the enhance screen on click, and a press opens the detail screen. After a
 * grid reposition, AddSlotItem puts one empty slot tile below the last tile.
 */
using System.Collections;
using System.Collections.Generic;
using Game.Scene.Common;
using Game.BusinessEntities;
using Game.Language;
using Game.Scene;
using UnityEngine;
using Game.Scene.Tutorial;

namespace Game.Scene.Equipment
{
		public class EquipmentEnhanceList : EquipmentList
		{
				/// <summary>
				/// The empty slot tile placed by AddSlotItem. Any previous slot is destroyed before
				/// a rebuild, a refresh or a new placement, so at most one exists.
				/// </summary>
				GameObject slotItem = null;
				/// <summary>
				/// Set by ShowLevelMaxPopup and consumed by the next RefreshList, which shows the
				/// max level message once.
				/// </summary>
				bool needShowMaxPopup = false;
				/// <summary>
				/// The sorted equipment behind the tiles, matched index for index. It is also
				/// handed to the detail screen on press.
				/// </summary>
				List<BEEquipment> equipmentList;


				public EquipmentEnhanceList ()
				{
						// Weapon is the starting filter until a filter button changes it.
						itemType = ItemType.Weapon;
				}
	
				protected override void OnBtnWeaponFilterClicked (UnityEngine.GameObject button)
				{
						base.OnBtnWeaponFilterClicked (button);
						// Level is set here, but InitializeList replaces it with the saved sort
						// whenever the EquipmentEnhanceList_key preference exists. Level therefore
						// only takes effect before any sort has been saved.
						itemType = ItemType.Weapon;
						SetEquipmentType ();
						SortType = SortType.Level;
						StartCoroutine (InitializeList ());
				}
	
				protected override void OnBtnArmorFilterClicked (UnityEngine.GameObject button)
				{
						base.OnBtnArmorFilterClicked (button);
						itemType = ItemType.Armor;
						SetEquipmentType ();
						SortType = SortType.Level;
						StartCoroutine (InitializeList ());
				}
	
				protected override void OnBtnAccessoryFilterClicked (UnityEngine.GameObject button)
				{
						base.OnBtnAccessoryFilterClicked (button);
						itemType = ItemType.Accessory;
						SetEquipmentType ();
						SortType = SortType.Level;
						StartCoroutine (InitializeList ());
				}

				public override void Start ()
				{
						// プレートとボタンリストを隠す
						FootPanelShow (false, true);
						SetEquipmentType ();
						SetFilterButtonState (FilterButtonState.ShowWeaponAndArmor);
						AddMoveEventHandler ();
				}
				#region 点击排序回调
	
				protected override void OnBtnSortClicked (GameObject button)
				{
						base.OnBtnSortClicked (button);
						GameObject prefab = (GameObject)Instantiate (Resources.Load ("prefab/equipmentSort"));
						prefab.name = "equipmentSort";
						prefab.transform.localPosition = new Vector3 (0, 0, 0);
						prefab.transform.localScale = new Vector3 (1, 1, 1);
		
						EquipmentSort sortSprite = prefab.GetComponent<EquipmentSort> ();
						// The popup starts from the current sort and reports back through
						// SortEquipmentCallback.
						sortSprite.sortType = sortType;
						sortSprite.isGetTime = true;
						sortSprite.SetEquipmentSortType (itemType);
						sortSprite.sortCallback = SortEquipmentCallback;
						sortSprite.isForge = true;
						SceneController.GetInstance ().PushInWindowPopup (prefab, new Vector3 (0f, 0f, 0f), new Vector3 (1f, 1f, 1f), null);

				}
		
				public override void SortEquipmentCallback (SortType type, bool needRefresh)
				{
						SortType = type;
						// The sort button's collider is re-enabled on every callback, even when no
						// refresh is requested.
						btnSort.GetComponent<BoxCollider> ().enabled = true;
						if (!needRefresh) {
								return;
						}
						// The sorted data is written into existing tiles by index, so the item
						// count must match the tiles built by InitializeList; otherwise the list
						// is built again.
						equipmentList = BEEquipmentDataManager.GetAllEquipments ((EquipmentType)this.itemType);
						if (equipmentList != null && equipmentList.Count > 0) {
				
								equipmentList = SortEquipmentList.SortUnitListOf (equipmentList, sortType);
								// The chosen sort is stored as an int under
								// EquipmentEnhanceList_key, and InitializeList reads it back on
								// its next build.
								PlayerPrefs.SetInt ("EquipmentEnhanceList_key", (int)sortType);
				
								if (equipmentList.Count != itemList.Count) {
										StartCoroutine (InitializeList ());
										return;
								}
								for (int i = 0; i < equipmentList.Count; i++) {
										BEEquipment equipment = equipmentList [i];
										if (equipment != null) {
												ListItem item = itemList [i];
												if (item != null) {
														item.itemPressFunc = null;
														item.itemClickFunc = null;
														item.SetItemData (equipment, itemType, sortType);
														item.allowClick = true;
														// Tiles at max level are marked selected, with the
														// check icon hidden and no click handler. They
														// cannot be chosen for enhancement but still open
														// details on press.
														if (equipment.lv < equipment.maxLv) {
																item.isSelected = false;
																item.itemClickFunc = OnItemClickCallback;
														} else {
																item.isSelected = true;
																item.selectedIcon.gameObject.SetActive (false);
														}
														item.itemPressFunc = OnItemPressCallback;

														// During this tutorial step, the index of the
														// tutorial's target equipment is recorded, so the
														// tutorial follows that tile to its new position
														// after sorting.
														if (TutorialController.TutorialSecond (TutorialSecondPageType.InventoryTop)) {
																if (TutorialInventory.Instance.equipmentProduceId == equipment.id) {
																		TutorialInventory.Instance.equipmentProduceSelectIndex = i;
																}
														}
												}
										}
								}
								ShowNoItemPanel (false, itemType);
						} else {
								// A null or empty list only shows the no-item panel.
								ShowNoItemPanel (true, itemType);
						}
				}
				#endregion
	
				public override IEnumerator InitializeList ()
				{
						// The communication animation covers the whole build, including the frames
						// spent between batches, and is turned off at the end.
						SceneController.GetInstance ().ShowCommunicationAnimation (true);
						if (PlayerPrefs.HasKey ("EquipmentEnhanceList_key")) {
								SortType = (SortType)PlayerPrefs.GetInt ("EquipmentEnhanceList_key");
						} else {
								SortType = SortType.Level;
						}
			
						// When a build is already running, this waits until it has finished
						// before building.
						while (rendering) {
								yield return true;
						}
			
						rendering = true;
			
						int index = 0;
			
						ClearAllItems ();

						// The old tiles, the grid's ordered children and the slot tile are cleared
						// before building, so none of them survive into the new layout.
						grid.GetComponent<GALDETRAGrid> ().MChildren = null;
						if (slotItem != null) {
								Destroy (slotItem);
								slotItem = null;
						}

						equipmentList = BEEquipmentDataManager.GetAllEquipments ((EquipmentType)this.itemType);
						if (equipmentList != null && equipmentList.Count > 0) {
				
								equipmentList = SortEquipmentList.SortUnitListOf (equipmentList, sortType);
								for (int i = 0; i < equipmentList.Count; i++) {
										BEEquipment equipment = equipmentList [i];
										GameObject item = (GameObject)Instantiate (Resources.Load ("prefab/ListItem"));
										item.name = string.Format ("equipment_{0}", i);
										item.transform.parent = grid.transform;
										item.transform.localScale = new Vector3 (1f, 1f, 1f);
										// Tiles start at x 640 and take their place when the grid
										// repositions below.
										item.transform.localPosition = new Vector3 (640f, 0f, 0f);
					
										ListItem itemScript = item.GetComponent<ListItem> ();
										itemScript.SetItemData (equipment, itemType, sortType);
										itemScript.allowClick = true;
										if (equipment.lv < equipment.maxLv) {
												itemScript.isSelected = false;
												itemScript.itemClickFunc = OnItemClickCallback;
										} else {
												itemScript.isSelected = true;
												itemScript.selectedIcon.gameObject.SetActive (false);
										}

										if (TutorialController.TutorialSecond (TutorialSecondPageType.InventoryTop)) {
												if (TutorialInventory.Instance.equipmentProduceId == equipment.id) {
														TutorialInventory.Instance.equipmentProduceSelectIndex = i;
												}
										}


										itemScript.itemPressFunc = OnItemPressCallback;
					
										itemList.Add (itemScript);
										index++;
										// Tiles are built in batches of 30, with a one-frame yield
										// between batches. For 75 items, the coroutine yields
										// after the 30th and the 60th tiles.
										if (index > 29) {
												index = 0;
												yield return 1;
										}	
								}
								ShowNoItemPanel (false, itemType);
						} else {
								ShowNoItemPanel (true, itemType);
						}
			
						// The label reads shown(total)/capacity: the tiles of this type, the
						// equipment of all types and the inventory capacity. When the total
						// exceeds capacity, as in 12(85)/80, the label switches to color markup
						// that gives the total its own color. Otherwise the whole label takes the
						// plain Color below, which equals markup 1a8395 (26, 131 and 149 over
						// 255).
						if (BEEquipmentDataManager.GetAllEquipments (EquipmentType.Default).Count > BEInventoryManager.GetEquipmentInventoryCount ()._total_amount) {
								lblOwnNum.color = Color.white;
								lblOwnNum.text = string.Format ("[1a8395]{0}[-][e60012]({1})[-][1a8395]/{2}[-]", itemList.Count, BEEquipmentDataManager.GetAllEquipments (EquipmentType.Default).Count, BEInventoryManager.GetEquipmentInventoryCount ()._total_amount);
						} else {
								lblOwnNum.color = new Color (0.101960786f, 0.5137255f, 0.58431375f);
								lblOwnNum.text = string.Format ("{0}({1})/{2}", itemList.Count, BEEquipmentDataManager.GetAllEquipments (EquipmentType.Default).Count, BEInventoryManager.GetEquipmentInventoryCount ()._total_amount);
						}
						// AddSlotItem removes itself from onReposition when it runs, so each
						// subscription places the slot once, after the next reposition.
						grid.onReposition += AddSlotItem;
						grid.repositionNow = true;
						List<GameObject> mChildren = new List<GameObject> ();
						for (int i = 0; i < itemList.Count; i++) {
								mChildren.Add (itemList [i].gameObject);
						}	

						// The children list is given to GALDETRAGrid in sorted order so the layout
						// follows the sort.
						grid.GetComponent<GALDETRAGrid> ().MChildren = mChildren;

						SetEquipmentType ();

						grid.repositionNow = true;
			
						// The flag is cleared only at the end, so a call waiting in the loop above
						// starts after this build has finished, including its yielded batches.
						rendering = false;
						SceneController.GetInstance ().ShowCommunicationAnimation (false);
				}
		
				public void RefreshList ()
				{
						// Tiles are only reworked when PlayerSceneData holds a changed id (-1
						// means none) or some removed ids. The max level popup check below runs
						// either way.
						if (PlayerSceneData.GetInstance ().playerChangedItemId != -1 || PlayerSceneData.GetInstance ().playerRemovedItemIds.Count > 0) {
								if (slotItem != null) {
										Destroy (slotItem);
										slotItem = null;
								}

								List<ListItem> removeItems = new List<ListItem> ();
								for (int i = 0; i < itemList.Count; i++) {
										ListItem item = itemList [i];
										if (PlayerSceneData.GetInstance ().playerRemovedItemIds.Contains (item.itemObject.id)) {
												Destroy (item.gameObject);
												// Each matched removed id is consumed from
												// PlayerSceneData. A changed id that points at the
												// same removed item is reset so that it is not
												// applied.
												PlayerSceneData.GetInstance ().playerRemovedItemIds.Remove (item.itemObject.id);
												removeItems.Add (item);
												if (PlayerSceneData.GetInstance ().playerChangedItemId == item.itemObject.id) {
														PlayerSceneData.GetInstance ().playerChangedItemId = -1;
												}
										}
										else if (item.itemObject.id == PlayerSceneData.GetInstance ().playerChangedItemId) {
												// The changed item is reloaded by its id and its own
												// type, then gated as in InitializeList, except that
												// a max level tile also gets allowClick false.
												BEEquipment itemObject = BEEquipment.EquipmentFromIdAndType (PlayerSceneData.GetInstance ().playerChangedItemId, (item.itemObject as BEEquipment).type);
												item.SetItemData (itemObject, itemType, sortType);
												if (itemObject.lv < itemObject.maxLv) {
														item.isSelected = false;
														item.allowClick = true;
														item.itemClickFunc = OnItemClickCallback;
												} else {
														item.allowClick = false;
														item.isSelected = true;
														item.selectedIcon.gameObject.SetActive (false);
												}

												// Reset after applying, so the change is handled
												// once.
												PlayerSceneData.GetInstance ().playerChangedItemId = -1;
										}
			
								}
								// Tiles are removed from itemList after the loop, because removing
								// them during the indexed walk would skip the next tile.
								foreach (ListItem item in removeItems) {
										itemList.Remove(item);
								}
								if (BEEquipmentDataManager.GetAllEquipments (EquipmentType.Default).Count > BEInventoryManager.GetEquipmentInventoryCount ()._total_amount) {
										lblOwnNum.color = Color.white;
										lblOwnNum.text = string.Format ("[1a8395]{0}[-][e60012]({1})[-][1a8395]/{2}[-]", itemList.Count, BEEquipmentDataManager.GetAllEquipments (EquipmentType.Default).Count, BEInventoryManager.GetEquipmentInventoryCount ()._total_amount);
								} else {
										lblOwnNum.color = new Color (0.101960786f, 0.5137255f, 0.58431375f);
										lblOwnNum.text = string.Format ("{0}({1})/{2}", itemList.Count, BEEquipmentDataManager.GetAllEquipments (EquipmentType.Default).Count, BEInventoryManager.GetEquipmentInventoryCount ()._total_amount);
								}
								// The label, the slot tile and the grid children are redone as in
								// InitializeList, over the tiles that remain.
								grid.onReposition += AddSlotItem;
								grid.repositionNow = true;
								List<GameObject> mChildren = new List<GameObject> ();
								for (int i = 0; i < itemList.Count; i++) {
										mChildren.Add (itemList [i].gameObject);
								}	
				
								grid.GetComponent<GALDETRAGrid> ().MChildren = mChildren;
						}
						if (needShowMaxPopup) {
								SceneController.GetInstance ().ShowMessagePopup (1, LanguageJP.MaxLv_Title, LanguageJP.MaxLv_Message_EquipmentEnhance);
								needShowMaxPopup = false;
						}
				}
		
				/// <summary>
				/// 空白の枠アイテムを表示します
				/// </summary>
				protected override void AddSlotItem ()
				{
						grid.onReposition -= AddSlotItem;
						// With no tiles, no slot is placed; the handler has already unsubscribed
						// itself.
						if (itemList.Count < 1) {
								return;
						}
						GameObject lastItem = itemList [itemList.Count - 1].gameObject;
						// すでに表示中の枠アイテムがあれば消す
						if (slotItem != null) {
								Destroy (slotItem);
								slotItem = null;
						}

						// 追加の枠アイテムを表示
						slotItem = (GameObject)Instantiate (Resources.Load ("prefab/ListItemSlot"));
						slotItem.name = "equipment_slot";
						slotItem.transform.parent = grid.transform;
						slotItem.transform.localScale = new Vector3 (1f, 1f, 1f);
						// The slot sits 120 below the last tile in list order and keeps its x. For
						// example, a last tile at y -360 puts the slot at -480.
						slotItem.transform.localPosition = new Vector3 (lastItem.transform.localPosition.x, lastItem.transform.localPosition.y - 120f, 0f);
				}

			
				// on move in event handler
				void AddMoveEventHandler ()
				{
						SceneController.GetInstance ().onMoveInStart += new SceneController.OnMoveInStart (OnViewMoveInStart);
						SceneController.GetInstance ().onMoveInComplete += new SceneController.OnMoveInComplete (OnViewMoveInComplete);
				}
		
				void RemoveMoveEventHandler ()
				{
						// Returns before GetInstance is called when no SceneController instance
						// exists.
						if (SceneController.sharedInstance == null) {
								return;
						}

						SceneController.GetInstance ().onMoveInStart -= new SceneController.OnMoveInStart (OnViewMoveInStart);
						SceneController.GetInstance ().onMoveInComplete -= new SceneController.OnMoveInComplete (OnViewMoveInComplete);
				}
		
				void OnViewMoveInStart (GameObject go)
				{
						// Move events fire for every pushed view, so only this view's own arrival
						// is handled.
						if (go != gameObject) {
								return;
						}

						SceneController.GetInstance ().SetMainBackgroundImageType (MainBackGroundImageType.CommonBg);
				}
		
				void OnViewMoveInComplete (GameObject go)
				{
						if (go != gameObject) {
								return;
						}

						// The first arrival only clears isFirstLaunch. Every later arrival
						// refreshes the tiles.
						if (isFirstLaunch) {
								isFirstLaunch = false;
						} else {
								// RefreshList applies removals and changes first, and sort
								// data is then rewritten into the existing tiles.
								RefreshList ();
								SortEquipmentCallback (sortType, true);
						}
				}
		
				void OnDestroy ()
				{
						if (SceneController.sharedInstance == null) {
								return;
						}

						RemoveMoveEventHandler ();
				}

				// item press event handler
				void OnItemPressCallback (Game.Scene.Common.ListItem item)
				{
						GameObject detailPanel = (GameObject)Instantiate (Resources.Load ("prefab/equipmentDetail"));
						detailPanel.name = "equipmentDetail";
						EquipmentDetail detailScript = detailPanel.GetComponent <EquipmentDetail> ();
						
						// The detail screen gets the pressed equipment, the full sorted list and a
						// reference back to this list.
						detailScript.SetEquipment (item.itemObject as BEEquipment, equipmentList);
						detailScript.equipmentList = this;
						SceneController.GetInstance ().PushPrefabWithName (detailPanel, LanguageJP.EquipmentDetail_Title);
				}

				// item click event handler
				public virtual void OnItemClickCallback (Game.Scene.Common.ListItem item)
				{
						BEEquipment equipment = item.itemObject as BEEquipment;
						GameObject equipmentGenerateObject = (GameObject)Instantiate (Resources.Load ("prefab/equipmentGenerateEnhance"));
						equipmentGenerateObject.name = "equipmentEnhance";
						// The enhance screen is pushed before its data is set. Forge data is then
						// loaded into the equipment, and the equipment is handed to
						// EquipmentGenerateEnhance.
						SceneController.GetInstance ().PushPrefabWithName (equipmentGenerateObject, LanguageJP.EquipmentEnhanceDetail_Title);
						EquipmentGenerateEnhance enhanceScript = equipmentGenerateObject.GetComponent<EquipmentGenerateEnhance> ();
						equipment.LoadForgeData ();
						enhanceScript.SetProduceEquipment (equipment);
				}
		
				public void ShowLevelMaxPopup ()
				{
						// Only sets the flag; the popup appears on the next RefreshList.
						needShowMaxPopup = true;
				}
		}
}
