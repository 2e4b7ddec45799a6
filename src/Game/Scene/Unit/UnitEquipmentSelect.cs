/*
 * Lists the equipment of one type that a chosen character could wear, and opens either a detail
 * view or a confirm screen for a picked item. InitializeList builds one ListItem per equipment
 * over several frames and marks each row as equipped, blocked or selectable. SortEquipmentCallback
 * and RefreshList later rewrite those same rows in place rather than rebuilding them. Scene
 * move-in events trigger a re-sort on every visit after the first. The sort choice is shared
 * across visits through a PlayerPrefs key.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Game.BusinessEntities;
using Game.Scene.Equipment;
using Game.Language;
using Game.Scene.Common;
using Game.Scene.Tutorial;

namespace Game.Scene.Unit
{
	public class UnitEquipmentSelect : EquipmentList
	{
		/// <summary>
		/// When true, InitializeList adds one extra cell that opens the confirm screen with no
		/// equipment chosen.
		/// </summary>
		[HideInInspector]
		public bool showDeleteCell = false;
		/// <summary>
		/// Must be set before InitializeList runs, since its id, rarity, level, sex, NPC flag and
		/// weapon category are read for every row without a null check.
		/// </summary>
		[HideInInspector]
		public BEPlayerCharacterInfo currentCharacter = null;
			
		private GameObject deleteCell= null;
		/// <summary>
		/// Filtered and sorted list behind the rows, kept so the detail view opened on a long press
		/// gets the same list.
		/// </summary>
		private List<BEEquipment> equipmentList = null;
		/// <summary>
		/// Hides the foot panel, shows no filter buttons and subscribes to the scene move events
		/// that OnDestroy later unsubscribes.
		/// </summary>
		public override void Start ()
		{	
			FootPanelShow(false, true);
			SetFilterButtonState(Game.Scene.Equipment.BaseList.FilterButtonState.ShowNone);
			AddMoveEventHandler();
		}
		/// <summary>
		/// Coroutine that rebuilds the whole list: restores the saved sort, creates the optional
		/// delete cell, loads and sorts the equipment, then creates and classifies one row per
		/// item.
		/// </summary>
		public override IEnumerator  InitializeList ()
		{
			SceneController.GetInstance().ShowCommunicationAnimation(true);

			if (PlayerPrefs.HasKey ("UnitEquipmentSelect_key")) 
			{
				SortType = (SortType)PlayerPrefs.GetInt ("UnitEquipmentSelect_key");
			}

			// 当从主界面过来时这里的isWeaponClicked为False，会强制设置sortType为Rarity排序方式
			// 当然，如果玩家之前就选择了一个排序方式，那么这里就对FilterEquipmentPanel.cs里面的排序方式没有影响
			if (!this.isWeaponClicked && this.SortType == SortType.StoreUp)
			{
				// The saved StoreUp sort is only kept when isWeaponClicked is true; otherwise
				// rarity order is used for this build.
				this.SortType = SortType.Rarity;
			}

			if (rendering) {
				yield return true;
			}

			rendering = true;
			int index = 0;
			ClearAllItems ();
			
			// Cleared here and refilled at the end with the final row objects, so the component
			// never holds objects removed by ClearAllItems.
			grid.gameObject.GetComponent<GALDETRAGrid>().MChildren = null;
			// The deleteCell null check means the cell is created at most once, even if the list
			// is rebuilt.
			if(showDeleteCell && deleteCell == null)
			{
				deleteCell = (GameObject)Instantiate(Resources.Load("prefab/ListDeleteCell"));
				deleteCell.name = "deleteCell";
				deleteCell.transform.parent = grid.gameObject.transform;
				deleteCell.transform.localScale = new Vector3(1f,1f,1f);
				deleteCell.transform.localPosition = new Vector3(0f,0f,0f);
				// add "delete equipment" button click event handler
				UIEventListener.Get(deleteCell).onClick = OnDeleteCellClicked;
			}
						
			if(itemType == ItemType.Weapon)
			{
				// Weapons are narrowed to the character's weapon category; armor and accessories
				// are listed unfiltered.
				equipmentList = FilterWeaponList(BEEquipmentDataManager.GetAllEquipments((EquipmentType)itemType));
				// The last check time for the type is used below to flag items created after the
				// player last looked at that list.
				lastCheckTime = Setting.getSetting(SettingType.WeaponCheck);
			}
			else
			{
				equipmentList = BEEquipmentDataManager.GetAllEquipments((EquipmentType)itemType);
				if(itemType == ItemType.Armor)
				{
					lastCheckTime = Setting.getSetting(SettingType.ArmorCheck);
				}
				else if(itemType == ItemType.Accessory)
				{
					lastCheckTime = Setting.getSetting(SettingType.AccessoryCheck);
				}
			}
				
			if(equipmentList != null && equipmentList.Count > 0)
			{	
				equipmentList = SortEquipmentList.SortUnitListOf(equipmentList, SortType);
				for(int i = 0; i < equipmentList.Count; i++)
				{
					BEEquipment equipment = equipmentList[i];
					GameObject item = null;
					
					item = (GameObject)Instantiate(Resources.Load("prefab/ListItem"));
					item.name = string.Format("equipment_{0}",i);
					item.transform.parent = grid.gameObject.transform;
					item.transform.localScale = new Vector3(1f,1f,1f);
					// Rows start at x=640, off to the side; the grid reposition at the end moves
					// them into place.
					item.transform.localPosition = new Vector3(640f, 0, 0f);
					Game.Scene.Common.ListItem itemScript = item.GetComponent<Game.Scene.Common.ListItem>();
					itemScript.SetItemData(equipment, itemType, SortType);
					itemScript.isSelected = false;
					// 标记已装备
					if (equipment.noHolder == false && equipment.GetHolder().id == currentCharacter.id)
					{
						itemScript.isUnabled = false;
						itemScript.lblEquiped.gameObject.SetActive(true);
						itemScript.lblEquiped.spriteName = "equipText";
						
						
					}
					else if (equipment.noHolder == false && equipment.GetHolder().id != currentCharacter.id)
					{
						itemScript.isUnabled = false;
						itemScript.lblEquiped.gameObject.SetActive(true);
						itemScript.lblEquiped.spriteName = "equipText_other";
					}
					else
					{
						itemScript.lblEquiped.gameObject.SetActive(false);
					}
					// 稀有度比自己高？
					if(equipment.rarity > currentCharacter.rarity)
					{
						itemScript.isUnabled = true;
						itemScript.itemClickFunc = null;
					}
					else if(equipment.requiredLevel > currentCharacter.currentLv) // level比自己高？
					{
						itemScript.isUnabled = true;
						itemScript.itemClickFunc = null;
					} 
					else if(equipment.sexType != (int)SexType.SexType_All && equipment.sexType != currentCharacter.sex) // 当前只判断装备中性/自身有/npc专用/通用 进入最终列表
					{
						itemScript.isUnabled = true;
						itemScript.itemClickFunc = null;
					} 
					else 
					{
						// 当前只判断装备中性/自身有/npc专用/通用 进入最终列表 !npc  [1 self] select self 等于自身多余的自己可以带
						if( equipment.selfOrNPCOrCommon != (int)ItemWithHolderType.AllTypes && equipment.selfOrNPCOrCommon != (currentCharacter.isNPC ? (int)ItemWithHolderType.CertainNPC : (int)ItemWithHolderType.CertainPlayer) )
						{
							itemScript.isUnabled = true;
							itemScript.itemClickFunc = null;
						} else {
							// An item the character already wears is shown as selected without its
							// icon and cannot be clicked again; every other eligible item opens
							// the confirm screen.
							if (equipment.noHolder == false && equipment.GetHolder().id == currentCharacter.id)
							{
								itemScript.isSelected = true;
								itemScript.selectedIcon.gameObject.SetActive(false);
								itemScript.itemClickFunc = null;
							} else {
								itemScript.itemClickFunc = OnItemClickCallback;
							}
							
						}							
					}
					
					// Zero means there is no last check time, so nothing is flagged. With
					// lastCheckTime 100, an item created at 150 is new and one created at 100 is
					// not.
					itemScript.isNew = ((lastCheckTime > 0) && (equipment.createdTime > lastCheckTime? true :false));
					// The press handler is set on every row, including disabled ones, so details
					// can always be opened.
					itemScript.itemPressFunc = OnItemPressCallback;
					itemList.Add(itemScript);
					index ++;
					// Yields one frame after every 30 rows; with 75 items it pauses after rows 30
					// and 60.
					if(index > 29)
					{
						index = 0;
						yield return 1;
					}
					
				}
				ShowNoItemPanel(false, itemType);
			}
			else
			{
				ShowNoItemPanel(true, itemType);
			}

            // When the owned count exceeds the inventory limit, the count and the limit get
            // separate NGUI colour tags. Otherwise the whole label uses the colour 26/131/149,
            // which equals the [1a8395] tag.
            if (equipmentList.Count > BEInventoryManager.GetEquipmentInventoryCount()._total_amount)
            {
                lblOwnNum.color = Color.white;
                lblOwnNum.text = string.Format("[e60012]{0}[-][1a8395]/{1}[-]",equipmentList.Count,BEInventoryManager.GetEquipmentInventoryCount()._total_amount);
            }
            else
            {
                lblOwnNum.color = new Color(26f/255f,131f/255f,149f/255f);
                lblOwnNum.text =string.Format("{0}/{1}",equipmentList.Count,BEInventoryManager.GetEquipmentInventoryCount()._total_amount);
            }
			// The grid lays out its children again after the new rows were added.
			grid.repositionNow = true;

			
			List<GameObject> mChildren = new List<GameObject>();
			for(int i = 0; i < itemList.Count; i++)
			{
				mChildren.Add ( itemList[i].gameObject );
			}
			grid.gameObject.GetComponent<GALDETRAGrid>().MChildren = mChildren;
			
			SetEquipmentType();
			rendering = false;
			SceneController.GetInstance().ShowCommunicationAnimation(false);
		}
		/// <summary>
		/// Re-sorts the fresh equipment list and writes each item into the existing row at the same
		/// index. Rows are not created or destroyed here.
		/// </summary>
		public override void SortEquipmentCallback (SortType type, bool needRefresh)
		{
			SortType = type;
			
			// The sort button is re-enabled even when no refresh is requested.
			btnSort.GetComponent<BoxCollider>().enabled = true;
			if(needRefresh == false)
			{
				return;
			}
			if(itemType == ItemType.Weapon)
			{
				equipmentList = FilterWeaponList(BEEquipmentDataManager.GetAllEquipments((EquipmentType)itemType));
			}
			else
			{
				equipmentList = BEEquipmentDataManager.GetAllEquipments((EquipmentType)itemType);
			}
				
			if(equipmentList != null && equipmentList.Count > 0)
			{	
				equipmentList = SortEquipmentList.SortUnitListOf(equipmentList, SortType);
				// The sort is saved under the key InitializeList reads, so it is restored on the
				// next build.
				PlayerPrefs.SetInt ("UnitEquipmentSelect_key", (int)SortType);
				
				for(int i = 0; i < equipmentList.Count; i++)
				{
					BEEquipment equipment = equipmentList[i];
					
					if (equipment != null) {
						ListItem itemScript = itemList[i];
						if(itemScript != null)
						{
							// Both handlers are cleared first so the row's old click state cannot
							// survive when the checks below disable it.
							itemScript.itemClickFunc = null;
							itemScript.itemPressFunc = null;
							itemScript.SetItemData(equipment, itemType, SortType);
							itemScript.isSelected = false;
							// 标记已装备
							if (equipment.noHolder == false && equipment.GetHolder().id == currentCharacter.id)
							{
								itemScript.isUnabled = false;
								itemScript.lblEquiped.gameObject.SetActive(true);
								itemScript.lblEquiped.spriteName = "equipText";
								
								
							}
							else if (equipment.noHolder == false && equipment.GetHolder().id != currentCharacter.id)
							{
								itemScript.isUnabled = false;
								itemScript.lblEquiped.gameObject.SetActive(true);
								itemScript.lblEquiped.spriteName = "equipText_other";
							}
							else
							{
								itemScript.lblEquiped.gameObject.SetActive(false);
							}
							// 稀有度比自己高？
							if(equipment.rarity > currentCharacter.rarity)
							{
								itemScript.isUnabled = true;
								itemScript.itemClickFunc = null;
							}
							else if(equipment.requiredLevel > currentCharacter.currentLv) // level比自己高？
							{
								itemScript.isUnabled = true;
								itemScript.itemClickFunc = null;
							} 
							else if(equipment.sexType != (int)SexType.SexType_All && equipment.sexType != currentCharacter.sex) // 当前只判断装备中性/自身有/npc专用/通用 进入最终列表
							{
								itemScript.isUnabled = true;
								itemScript.itemClickFunc = null;
							} 
							else 
							{
								// 当前只判断装备中性/自身有/npc专用/通用 进入最终列表 !npc  [1 self] select self 等于自身多余的自己可以带
								if( equipment.selfOrNPCOrCommon != (int)ItemWithHolderType.AllTypes && equipment.selfOrNPCOrCommon != (currentCharacter.isNPC ? (int)ItemWithHolderType.CertainNPC : (int)ItemWithHolderType.CertainPlayer) )
								{
									itemScript.isUnabled = true;
									itemScript.itemClickFunc = null;
								} else {
									if (equipment.noHolder == false && equipment.GetHolder().id == currentCharacter.id)
									{
										itemScript.isSelected = true;
										itemScript.selectedIcon.gameObject.SetActive(false);
										itemScript.itemClickFunc = null;
									} else {
										itemScript.itemClickFunc = OnItemClickCallback;
									}
									
								}							
							}
							
							itemScript.isNew = ((lastCheckTime > 0) && (equipment.createdTime > lastCheckTime? true :false));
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
		/// <summary>
		/// Updates rows after an equipment change or deletion elsewhere, using PlayerSceneData. A
		/// playerChangedItemId of -1 means nothing changed, and an empty playerRemovedItemIds means
		/// nothing was deleted.
		/// </summary>
		public void RefreshList()
		{
			// delete or change refresh list
			if(PlayerSceneData.GetInstance().playerChangedItemId != -1
				|| PlayerSceneData.GetInstance().playerRemovedItemIds.Count > 0)
			{
				// Removed rows are collected and taken out of itemList after the loop, since
				// removing them during the indexed loop would skip entries.
				List<ListItem> removedObj = new List<ListItem>();
				for(int i = 0;i < itemList.Count;i++)
				{
					ListItem item = itemList[i];
					// if destroyed item exists, Destroy it and modify PlayerSceneData.GetInstance().playerRemovedItemIds
					if(PlayerSceneData.GetInstance().playerRemovedItemIds.Contains(item.itemObject.id))
					{
						UnityEngine.Object.Destroy(item.gameObject);
						// Each handled id is removed from the shared set so a later call does not
						// process it again.
						PlayerSceneData.GetInstance().playerRemovedItemIds.Remove(item.itemObject.id);
						removedObj.Add(item);
						if(PlayerSceneData.GetInstance().playerChangedItemId == item.itemObject.id)
						{
							// A changed item that was also deleted is simply dropped, so the
							// change marker is reset here too.
							PlayerSceneData.GetInstance().playerChangedItemId = -1;
						}
					}
					// update changed equipment label
					else if(item.itemObject.id == PlayerSceneData.GetInstance().playerChangedItemId)
					{
						// The item is fetched again by id and type so the row shows its current
						// holder.
						BEEquipment equipment = BEEquipment.EquipmentFromIdAndType(PlayerSceneData.GetInstance().playerChangedItemId,(item.itemObject as BEEquipment).type);
						
						item.SetItemData(equipment, itemType, SortType);
						item.isSelected = false;
						
						// 标记已装备
						if (equipment.noHolder == false && equipment.GetHolder().id == currentCharacter.id)
						{
							item.isUnabled = false;
							item.lblEquiped.gameObject.SetActive(true);
							item.lblEquiped.spriteName = "equipText";
						}
						else if (equipment.noHolder == false && equipment.GetHolder().id != currentCharacter.id)
						{
							item.isUnabled = false;
							item.lblEquiped.gameObject.SetActive(true);
							item.lblEquiped.spriteName = "equipText_other";
						}
						// 稀有度比自己高？
						else if(equipment.rarity > currentCharacter.rarity)
						{
							item.lblEquiped.gameObject.SetActive(false);
							item.isUnabled = true;
						}
						else if(equipment.requiredLevel > currentCharacter.currentLv) // level比自己高？
						{
							item.lblEquiped.gameObject.SetActive(false);
							item.isUnabled = true;
						} 
						else if(equipment.sexType != (int)SexType.SexType_All && equipment.sexType != currentCharacter.sex) // 当前只判断装备中性/自身有/npc专用/通用 进入最终列表
						{
							item.lblEquiped.gameObject.SetActive(false);
							item.isUnabled = true;
						} 
						else 
						{
							// 当前只判断装备中性/自身有/npc专用/通用 进入最终列表 !npc  [1 self] select self 等于自身多余的自己可以带
							if( equipment.selfOrNPCOrCommon != (int)ItemWithHolderType.AllTypes && equipment.selfOrNPCOrCommon != (currentCharacter.isNPC ? (int)ItemWithHolderType.CertainNPC : (int)ItemWithHolderType.CertainPlayer) )
							{
								item.lblEquiped.gameObject.SetActive(false);
								item.isUnabled = true;
							}
						}

						// The change marker is cleared after one matching row is updated.
						PlayerSceneData.GetInstance().playerChangedItemId = -1;
					}
				}
				foreach(ListItem item in removedObj)
				{
					itemList.Remove(item);
				}

                if (itemList.Count > BEInventoryManager.GetEquipmentInventoryCount()._total_amount)
                {
                    lblOwnNum.color = Color.white;
                    lblOwnNum.text = string.Format("[e60012]{0}[-][1a8395]/{1}[-]", itemList.Count, BEInventoryManager.GetEquipmentInventoryCount()._total_amount);
                }
                else
                {
                    lblOwnNum.color = new Color(26f/255f, 131f/255f, 149f/255f);
                    lblOwnNum.text = string.Format("{0}/{1}", itemList.Count, BEInventoryManager.GetEquipmentInventoryCount()._total_amount);
                }
				grid.repositionNow = true;
				
				List<GameObject> mChildren = new List<GameObject>();
				for(int i = 0; i < itemList.Count; i++)
				{
					mChildren.Add( itemList[i].gameObject );
				}
				grid.gameObject.GetComponent<GALDETRAGrid>().MChildren = mChildren;
				
			}
		}
		private void AddMoveEventHandler()
		{
			SceneController.GetInstance().onMoveInStart += OnViewMoveInStart;
			SceneController.GetInstance().onMoveInComplete += OnViewMoveInComplete;
		}
		private void RemoveMoveEventHandler()
		{
			SceneController.GetInstance().onMoveInStart -= OnViewMoveInStart;
			SceneController.GetInstance().onMoveInComplete -= OnViewMoveInComplete;
		}
		/// <summary>
		/// The event fires for every view, so handlers ignore objects other than this one.
		/// </summary>
		private void OnViewMoveInStart(GameObject go)
		{
			if(go != this.gameObject)
			{
				return;
			}
			SceneController.GetInstance().SetMainBackgroundImageType(MainBackGroundImageType.CommonBgWithShadow);
			
			// The first move-in follows the initial build and does not refresh. Each later return
			// re-runs the sort with a refresh so holders changed on other screens show up.
			if(isFirstLaunch)
			{
				isFirstLaunch = false;
			}
			else
			{
				SortEquipmentCallback(SortType, true);
			}
		}
		private void OnViewMoveInComplete(GameObject go)
		{
			if(go != this.gameObject)
			{
				return;
			}
			// Runs the tutorial step for this list once the view is fully in place.
			TutorialController.isTutorialerMain(TutorialPageType.EquipmentCHangeSelectList);
			
		}
		private void OnDestroy()
		{
			// while back to title scene, SceneController instance is already destroyed.
			if(SceneController.sharedInstance == null)
			{
				return;
			}
			RemoveMoveEventHandler();
		}
		/// <summary>
		/// Returns a new list of weapons whose category matches the character's; the input list is
		/// not changed, and an input with no match gives an empty list.
		/// </summary>
		private List<BEEquipment> FilterWeaponList(List<BEEquipment> weaponList)
		{
			List<BEEquipment> equipmentList = new List<BEEquipment>();
			foreach(BEEquipment equipment in weaponList)
			{
				if(currentCharacter.weaponCategoryId == equipment.weaponCategoryId)
				{
					equipmentList.Add(equipment);
				}
			}
			return equipmentList;
		}
		/// <summary>
		/// Choosing the delete cell passes no equipment, which the confirm screen sends as id 0 for
		/// the slot.
		/// </summary>
		private void OnDeleteCellClicked(GameObject button)
		{
			//---点击的声音---
			new CriAtomSourceCreator().CreateSE("SE_010001");
			EquipmentSelected(null);
		}
		public virtual void OnItemClickCallback(ListItem item)
		{
			EquipmentSelected(item.itemObject as BEEquipment);
			
		}
		public void OnItemPressCallback(ListItem item)
		{
			GameObject instance = (GameObject)Instantiate(Resources.Load ("prefab/equipmentDetail"));
			instance.name = "equipmentDetail";
			// The detail view gets the whole current list and a reference back to this list.
			EquipmentDetail script = instance.GetComponent<EquipmentDetail>() as EquipmentDetail;
			script.SetEquipment(item.itemObject as BEEquipment, equipmentList);
			script.equipmentList = this;
			
			SceneController.GetInstance().PushPrefabWithName(instance, LanguageJP.EquipmentDetail_Title);
		}
		/// <summary>
		/// Opens the confirm screen for the chosen item or for null. Every type other than armor or
		/// weapon gets the accessory title.
		/// </summary>
		private void EquipmentSelected(BEEquipment equipment)
		{
			GameObject instance = (GameObject)Instantiate(Resources.Load ("prefab/UnitEquipmentSelectConfirm"));
			instance.name = "equipmentSelectConfirm";
			UnitEquipmentSelectConfirm script = instance.GetComponent<UnitEquipmentSelectConfirm>() as UnitEquipmentSelectConfirm;
			script.equipmentType = (EquipmentType)itemType;
			script.currentCharacter = currentCharacter;
			script.selectedEquipment = equipment;
			
			string titleName = string.Empty;
			if(itemType == ItemType.Armor)
			{
				titleName = LanguageJP.UnitEquipmentSelectConfirm_Armor_Title;
			}
			else if(itemType == ItemType.Weapon)
			{
				titleName = LanguageJP.UnitEquipmentSelectConfirm_weapon_Title;
			}
			else
			{
				titleName = LanguageJP.UnitEquipmentSelectConfirm_Accessory_Title;
			}
			SceneController.GetInstance().PushPrefabWithName(instance, titleName);
		}
		/// <summary>
		/// Changes only the stored sort type; no rows are re-sorted until a refresh runs.
		/// </summary>
		public void StoreUpDefault()
		{
			SortType = SortType.Default;
		}
	}
}
