/*
 * Lets the player pick up to ten weapons as material for composing onto a base character, and
 * keeps that choice in step with the shared PlayerSceneData. InitializeList builds one ListItem
 * per weapon and restores any choice already stored in PlayerSceneData. RefreshList later patches
 * items that were changed or removed elsewhere, and SortEquipmentCallback reuses the existing
 * items in a new order. Taps add or remove items from two parallel selection lists, and each
 * change redraws the footer with the count, experience and coin cost. Decide writes the chosen ids
 * back to PlayerSceneData, pops this view and refreshes the UnitCompose component on the object
 * the pop returns.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Game.Scene.Common;
using Game.Scene.Equipment;
using Game.GlobalData;
using Game.BusinessEntities;
using Game.Network;
using Game.Language;

namespace Game.Scene.Unit
{
    /// <summary>
    /// The grid, itemList, footer labels, buttons, rendering, isFirstLaunch and the sort fields are
    /// inherited from EquipmentList; this class supplies the weapon-material rules on top of them.
    /// </summary>
    public class UnitComposeMaterialSelect : EquipmentList
    {
        /// <summary>
        /// Cap on material picks; reaching it locks every other pickable item, and dropping from it
        /// to one less unlocks them.
        /// </summary>
        private const int
            Select_Unit_Total_Count = 10;

        /// <summary>
        /// Extra slot object placed under the last list item; it is destroyed and recreated on
        /// every rebuild or refresh so only one exists.
        /// </summary>
        private UnityEngine.GameObject slotItem = null;

        /// <summary>
        /// Parallel to equipmentSelectedIds: entry i here is the ListItem for id i there, and
        /// ItemHasBeenSelected depends on that alignment, so both lists must always be changed
        /// together.
        /// </summary>
        private List<ListItem> equipmentSelectedList;

        private List<int> equipmentSelectedIds;

        // 合成元のキャラクター
        private BEPlayerCharacterInfo composeBaseCharacter;

        /// <summary>
        /// Last fetched and sorted weapon list; the detail view opened by a long press receives it.
        /// </summary>
        private List<BEEquipment> equipmentList;

        /// <summary>
        /// Both selection lists are created here so every method can use them without null checks.
        /// </summary>
        public UnitComposeMaterialSelect()
        {
            equipmentSelectedList = new List<ListItem>();
            equipmentSelectedIds = new List<int>();
        }

        /// <summary>
        /// Shows the footer, hides the filter buttons and subscribes to the view move-in event that
        /// OnDestroy unsubscribes from.
        /// </summary>
        public override void Start()
        {
            FootPanelShow(true, true);
            SetFilterButtonState(FilterButtonState.ShowNone);
            AddMoveEventHandler();
        }

        public override IEnumerator InitializeList()
        {
            SceneController.GetInstance().ShowCommunicationAnimation(true);

            // Restores the sort order saved by SortEquipmentCallback under the same PlayerPrefs
            // key.
            if (PlayerPrefs.HasKey("UnitComposeMaterialSelect_key"))
            {
                this.SortType = (SortType)PlayerPrefs.GetInt("UnitComposeMaterialSelect_key");
            }

            // If another pass is marked as rendering, this yields one frame; the flag is then set
            // for this pass and cleared near the end.
            if (rendering)
            {
                yield return true;
            }

            rendering = true;

            int index = 0;

            // Local selection starts empty and is rebuilt below only from equipment states stored
            // in PlayerSceneData.
            equipmentSelectedIds.Clear();
            equipmentSelectedList.Clear();

            this.ClearAllItems();
            grid.gameObject.GetComponent<GALDETRAGrid>().MChildren = null;
            if (slotItem != null)
            {
                GameObject.Destroy(slotItem);
                slotItem = null;
            }

            // The base character feeds ComposeNeedCoins; a unit id of 0 means the player's own
            // character, and any other id is looked up directly.
            List<SceneUnitData> selectedUnitList = PlayerSceneData.GetInstance().GetAllSelectedUnit();

            foreach(SceneUnitData unit in selectedUnitList)
            {
                if (unit.baseUnit)
                {
                    if (unit.unitId == 0)
                    {
                        composeBaseCharacter = BEPlayerInfoManager.GetPlayerCharacterInfo();
                    }
                    else
                    {
                        composeBaseCharacter = BEPlayerCharacterInfo.CharacterInfoFromID(unit.unitId,  true);
                    }
                }
            }

            equipmentList = BEEquipmentDataManager.GetAllEquipments(EquipmentType.EquipmentWeapon);
            if (equipmentList != null && equipmentList.Count > 0)
            {
                // Sorted before items are created, so item order matches the current sort type.
                equipmentList = SortEquipmentList.SortUnitListOf(equipmentList, sortType);

                for (int i = 0 ; i < equipmentList.Count; ++ i)
                {
                    BEEquipment equipment = equipmentList[i];

                    GameObject item = GameObject.Instantiate(Resources.Load("prefab/ListItem")) as GameObject;
                    item.name = string.Format("equipment_{0}", i);

                    item.transform.parent = grid.transform;
                    item.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                    item.transform.localPosition = new Vector3(640.0f, 0.0f, 0.0f);

                    ListItem itemScript = item.GetComponent<ListItem>();
                    itemScript.SetItemData(equipment, ItemType.Weapon, sortType);
                    itemScript.allowClick = true;
                    itemScript.itemPressFunc = OnItemPressCallback;

                    itemScript.isSelected = ItemHasBeenSelected(itemScript);

                    // Weapons that have a holder or are favorites are shown as selected with the
                    // icon hidden and no click handler, which makes them look locked and leaves
                    // them unpickable.
                    if (!equipment.noHolder || equipment.is_favorite)
                    {
                        itemScript.isSelected = true;
                        itemScript.selectedIcon.gameObject.SetActive(false);
                        itemScript.itemClickFunc = null;
                    }
                    else
                    {
                        itemScript.isSelected = false;
                        itemScript.itemClickFunc = OnItemClickCallback;
                    }

                    itemList.Add(itemScript);

                    // A stored state means this weapon was part of an earlier decision; it is
                    // shown selected with the stored click permission.
                    SceneEquipmentData equipmentData = PlayerSceneData.GetInstance().GetEquipmentDataState(equipment.id);

                    if (equipmentData != null)
                    {
                        itemScript.allowClick = equipmentData.allowClick;
                        itemScript.isSelected = true;
                        // Only entries whose baseEquipment flag is false count as picked
                        // materials; the Contains check stops the same ListItem from being added
                        // twice.
                        if (!equipmentData.baseEquipment)
                        {
                            if (!equipmentSelectedList.Contains(itemScript))
                            {
                                equipmentSelectedIds.Add(equipment.id);
                                equipmentSelectedList.Add(itemScript);
                            }
                        }
                    }

                    index++;

                    // Yields one frame per 30 items to spread creation over frames; with 95
                    // weapons it yields after items 30, 60 and 90.
                    if(index > 29)
                    {
                        index = 0;
                        yield return 1;
                    }
                }

                // If the restored choice already fills all ten slots, the remaining items are
                // locked at once.
                if (equipmentSelectedList.Count == Select_Unit_Total_Count)
                {
                    SetAllItemsEnabled(false);
                }

                ShowNoItemPanel(false, ItemType.Character);
            }
            else
            {
                ShowNoItemPanel(true, ItemType.Character);
            }

            RefreshFootPanel();

            // AddSlotItem unsubscribes itself, so adding it here places the slot after the next
            // reposition only.
            grid.onReposition += AddSlotItem;
            grid.repositionNow = true;

            List<GameObject> itemListObj = new List<GameObject>();

            for(int i=0 ; i<itemList.Count ; ++i)
            {

                itemListObj.Add(itemList[i].gameObject);
            }

            // The grid's child list is rebuilt from itemList so it matches the items created
            // above.
            grid.gameObject.GetComponent<GALDETRAGrid>().MChildren = itemListObj;

            rendering = false;

            SceneController.GetInstance().ShowCommunicationAnimation(false);
        }

        public void RefreshList()
        {
            // Runs only when another screen has reported a changed id (anything but -1) or removed
            // ids; otherwise the list is left untouched.
            if(PlayerSceneData.GetInstance().playerChangedItemId != -1 || PlayerSceneData.GetInstance().playerRemovedItemIds.Count > 0)
            {
                if (slotItem != null)
                {
                    GameObject.Destroy(slotItem);
                    slotItem = null;
                }

                List<ListItem> removeList = new List<ListItem>();

                for (int i = 0; i < itemList.Count; ++i)
                {
                    ListItem item = itemList[i];

                    // A removed weapon is destroyed, dropped from both selection lists and cleared
                    // from the removed-id list as it is handled.
                    if (PlayerSceneData.GetInstance().playerRemovedItemIds.Contains(item.itemObject.id))
                    {
                        GameObject.Destroy(item.gameObject);
                        PlayerSceneData.GetInstance().playerRemovedItemIds.Remove(item.itemObject.id);

                        removeList.Add(item);

                        if (equipmentSelectedIds.Contains(item.itemObject.id))
                        {
                            equipmentSelectedIds.Remove(item.itemObject.id);
                            equipmentSelectedList.Remove(item);

                            // Re-enabling only when the count falls from ten to nine matches the
                            // single point where SetAllItemsEnabled(false) was applied.
                            if (equipmentSelectedList.Count == Select_Unit_Total_Count - 1)
                            {
                                SetAllItemsEnabled(true);
                            }
                        }

                        // If the removed item was also the changed one, the changed id is reset so
                        // nothing else looks for it.
                        if (PlayerSceneData.GetInstance().playerChangedItemId == item.itemObject.id)
                        {
                            PlayerSceneData.GetInstance().playerChangedItemId = -1;
                        }
                    }
                    else if (item.itemObject.id == PlayerSceneData.GetInstance().playerChangedItemId)
                    {
                        // Reloads the changed weapon by id and type so its holder and favorite
                        // flags are current before the lock rules are applied again.
                        BEEquipment equipment = BEEquipment.EquipmentFromIdAndType(PlayerSceneData.GetInstance().playerChangedItemId, ((BEEquipment)item.itemObject).type);

                        item.SetItemData(equipment, itemType, sortType);

                        item.isSelected = ItemHasBeenSelected(item);

                        if (!equipment.noHolder)
                        {
                            item.isSelected = true;
                            item.selectedIcon.gameObject.SetActive(false);
                            item.itemClickFunc = null;
                        }
                        else if(equipment.is_favorite)
                        {
                            item.isSelected = true;
                            item.selectedIcon.gameObject.SetActive(false);
                            item.itemClickFunc = null;

                            if (equipmentSelectedIds.Contains(item.itemObject.id))
                            {
                                equipmentSelectedIds.Remove(item.itemObject.id);
                                equipmentSelectedList.Remove(item);

                                if (equipmentSelectedList.Count == Select_Unit_Total_Count - 1)
                                {
                                    SetAllItemsEnabled(true);
                                }
                            }

                        }
                        else
                        {
                            // The item becomes pickable again; if ten are already picked, locking
                            // again also covers this newly unlocked item.
                            item.isSelected = false;
                            item.itemClickFunc = OnItemClickCallback;

                            if(equipmentSelectedList.Count == Select_Unit_Total_Count)
                            {
                            	SetAllItemsEnabled(false);
                            }
                        }

                        PlayerSceneData.GetInstance().playerChangedItemId = -1;
                    }
                }
                // Removal is done after the index loop so that loop still sees every item.
                foreach (ListItem item in removeList)
                {
                    itemList.Remove(item);
                }

                PlayerSceneData.GetInstance().playerRemovedItemIds.Clear();

                // Chooses whether the empty-list panel is shown from the item count that remains
                // after removals.
                if (itemList.Count > 0)
                {
                    ShowNoItemPanel(false, itemType);
                }
                else
                {
                    ShowNoItemPanel(true, itemType);
                }

                RefreshFootPanel();

                // As in InitializeList, the slot is re-added after the next reposition and the
                // grid's child list is rebuilt.
                grid.onReposition += AddSlotItem;
                grid.repositionNow = true;

                List<GameObject> itemListObj = new List<GameObject>();
                for(int i=0 ; i<itemList.Count ; ++i)
                {
                    itemListObj.Add(itemList[i].gameObject);
                }

                grid.gameObject.GetComponent<GALDETRAGrid>().MChildren = itemListObj;
            }
        }

        private void AddSlotItem()
        {
            // Unsubscribing first makes this a one-shot handler for each reposition request.
            grid.onReposition -= AddSlotItem;

            if (itemList.Count < 1)
                return;

            GameObject item = itemList[itemList.Count - 1].gameObject;

            if (slotItem != null)
            {
                GameObject.Destroy(slotItem);
                slotItem = null;
            }

            slotItem = GameObject.Instantiate(Resources.Load("prefab/ListItemSlot")) as GameObject;

            slotItem.name = "equipment_slot";
            slotItem.transform.parent = grid.transform;
            slotItem.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            // The slot sits 120 units below the last item; a last item at (0, -600) puts the slot
            // at (0, -720).
            slotItem.transform.localPosition = new Vector3(item.transform.localPosition.x,
                                                               item.transform.localPosition.y - 120.0f,
                                                               0.0f);
        }

        private void RefreshFootPanel()
        {
            // Shows picks against the cap, for example "3/10".
            selectedCountLabel.text = string.Format("{0}/{1}", equipmentSelectedList.Count, Select_Unit_Total_Count);

            getExpLabel.text = string.Format("{0}", TextFormatter.CommaSeperatedNumberFromInt(ComposeGetExp(equipmentSelectedList)));

            needCoinTitle.text = LanguageJP.UnitEnhance_NeedCoin_Title;
            needCoinLabel.text = string.Format("{0}", TextFormatter.CommaSeperatedNumberFromInt(ComposeNeedCoins(equipmentSelectedList)));

            // When the number of equipment items is larger than the inventory total, the label
            // uses inline color tags so the count in parentheses stands out.
            if(BEEquipmentDataManager.GetAllEquipments(EquipmentType.Default).Count > BEInventoryManager.GetEquipmentInventoryCount()._total_amount)
            {
                lblOwnNum.color = Color.white;
                lblOwnNum.text = string.Format("[1a8395]{0}[-][e60012]({1})[-][1a8395]/{2}[-]",
                    itemList.Count, BEEquipmentDataManager.GetAllEquipments(EquipmentType.Default).Count, BEInventoryManager.GetEquipmentInventoryCount()._total_amount);
            }
            else
            {
                // RGB 26,131,149 is the same color the 1a8395 markup tag encodes, so both branches
                // share the base text color.
                lblOwnNum.color = new Color(26f / 255f, 131f / 255f, 149f / 255f);
                lblOwnNum.text = string.Format("{0}({1})/{2}",
                    itemList.Count, BEEquipmentDataManager.GetAllEquipments(EquipmentType.Default).Count, BEInventoryManager.GetEquipmentInventoryCount()._total_amount);
            }

            // Cancel is usable only when something is picked here.
            if (equipmentSelectedList.Count > 0)
            {
                btnDecide.GetComponent<UISprite>().spriteName = "commonSelectBtn_left";
                btnDecide.GetComponent<BoxCollider>().enabled = true;

                btnCancel.GetComponent<UISprite>().spriteName = "commonSelectBtn_right";
                btnCancel.GetComponent<BoxCollider>().enabled = true;
            }
            else
            {
                // Decide stays usable with nothing picked if PlayerSceneData still holds a
                // selection; deciding then clears the stored state and inserts nothing.
                if(PlayerSceneData.GetInstance().GetAllSelectedEquipment().Count > 0)
                {
                    btnDecide.GetComponent<UISprite>().spriteName = "commonSelectBtn_left";
                    btnDecide.GetComponent<BoxCollider>().enabled = true;
                }
                else
                {
                    btnDecide.GetComponent<UISprite>().spriteName = "commonBtnsmall_left_disabled";
                    btnDecide.GetComponent<BoxCollider>().enabled = false;
                }

                btnCancel.GetComponent<UISprite>().spriteName = "commonBtnsmall_right_disabled";
                btnCancel.GetComponent<BoxCollider>().enabled = false;
            }
        }

        //獲得経験値の取得
        private int ComposeGetExp(List<ListItem> selectdList)
        {
            // Total experience is the sum of each picked weapon's gain; an empty selection gives
            // 0.
            int exp = 0;
            foreach (ListItem item in selectdList)
            {
                BEEquipment equipment = item.itemObject as BEEquipment;
                exp += BLLCharacterPrdicate.TrainingGainedExpForSubWeapon(equipment);
            }
            return exp;
        }

        //必要コイン数取得
        private int ComposeNeedCoins(List<ListItem> selectedList)
        {
            // Besides returning the cost, this sets needCoinLabel's color, so it must run as part
            // of RefreshFootPanel.
            if (selectedList.Count > 0)
            {
                List<BEEquipment> equipmentList = new List<BEEquipment>();

                foreach (ListItem item in selectedList)
                {
                    BEEquipment equipment = item.itemObject as BEEquipment;
                    equipmentList.Add(equipment);
                }

                // The cost depends on both the base character and the whole picked set, so it is
                // computed once for the full list.
                int price = BLLCharacterPrdicate.TrainingPriceForCharacterWeaponCategory(composeBaseCharacter, equipmentList);

                // Red marks a cost higher than the player's money; an equal amount stays white.
                if (price > PlayerData.playerSignInResponseData.player.money)
                {
                    needCoinLabel.color = Color.red;
                }
                else
                {
                    needCoinLabel.color = Color.white;
                }

                return price;
            }
            else
            {
                needCoinLabel.color = Color.white;
                return 0;
            }
        }

        private void AddMoveEventHandler()
        {
            SceneController.GetInstance().onMoveInStart += OnViewMoveInStart;
        }

        private void RemoveMoveEventHandler()
        {
            SceneController.GetInstance().onMoveInStart -= OnViewMoveInStart;
        }

        private void OnViewMoveInStart(GameObject go)
        {
            if (go != gameObject)
            {
                return;
            }

            SceneController.GetInstance().SetMainBackgroundImageType(MainBackGroundImageType.CommonBgWithShadow, false, 0);

            // The first move-in only clears the flag; later ones re-sort and rebind the list, for
            // example when coming back from the detail view.
            if (isFirstLaunch)
            {
                isFirstLaunch = false;
            }
            else
            {
                SortEquipmentCallback(this.SortType, true);
            }
        }

        private void OnDestroy()
        {
            // When no shared scene controller exists, the unsubscribe step is skipped.
            if(SceneController.sharedInstance == null)
            {
                return;
            }

            RemoveMoveEventHandler();
        }

        public override void SortEquipmentCallback(SortType type, bool needRefresh)
        {
            // Setting the type and enabling the sort button happen even when no refresh is asked
            // for.
            this.SortType = type;

            btnSort.GetComponent<BoxCollider>().enabled = true;

            if (!needRefresh)
            {
                return;
            }

            // Fetches by the item type held by the base class, then re-sorts the result.
            equipmentList = BEEquipmentDataManager.GetAllEquipments((EquipmentType)itemType);

            if (equipmentList != null && equipmentList.Count > 0)
            {
                equipmentList = SortEquipmentList.SortUnitListOf(equipmentList, sortType);
                // Saves the sort type so InitializeList can restore it; this only happens when a
                // non-empty list is refreshed.
                PlayerPrefs.SetInt("UnitComposeMaterialSelect_key", (int)sortType);

                // Existing ListItems are reused by index, so itemList must hold at least as many
                // entries as equipmentList.
                for (int x = 0; x < equipmentList.Count; ++x)
                {
                    BEEquipment item = equipmentList[x];

                    if (item != null)
                    {
                        ListItem itemScript = itemList[x];

                        itemScript.allowClick = true;
                        itemScript.isSelected = false;

                        itemScript.SetItemData(item, ItemType.Weapon, sortType);
                        itemScript.itemClickFunc = OnItemClickCallback;
                        itemScript.itemPressFunc = OnItemPressCallback;
                        // ItemHasBeenSelected matches on equipment id and swaps the stored
                        // ListItem for this one, so picks follow their weapon to its new position.
                        itemScript.isSelected = ItemHasBeenSelected(itemScript);

                        if (!item.noHolder || item.is_favorite)
                        {
                            itemScript.isSelected = true;
                            itemScript.selectedIcon.gameObject.SetActive(false);
                            itemScript.itemClickFunc = null;
                        }

                        SceneEquipmentData equipmentData = PlayerSceneData.GetInstance().GetEquipmentDataState(item.id);

                        // Stored states mark items as selected but are not added to the selection
                        // lists here.
                        if(equipmentData != null)
                        {
                            itemScript.allowClick = equipmentData.allowClick;
                            itemScript.isSelected = true;
                        }
                    }
                }

                ShowNoItemPanel(false, ItemType.Character);
            }
            else
            {
                ShowNoItemPanel(true, ItemType.Character);
            }

            // The lock is applied again because every item was reset to unlocked above.
            if(equipmentSelectedList.Count == Select_Unit_Total_Count)
            {
                SetAllItemsEnabled(false);
            }
        }

        public override void OnItemClickCallback(ListItem item)
        {
            // A selected item is removed from the picks; an unselected one is added only while
            // fewer than ten are picked.
            if (ItemIsSelected(item))
            {
                equipmentSelectedIds.Remove(item.itemObject.id);
                equipmentSelectedList.Remove(item);
                item.isSelected = false;

                if (equipmentSelectedList.Count == Select_Unit_Total_Count - 1)
                {
                    SetAllItemsEnabled(true);
                }
            }
            else
            {
                // At the cap a click on an unpicked item changes nothing except the footer refresh
                // below.
                if (equipmentSelectedList.Count < Select_Unit_Total_Count)
                {
                    equipmentSelectedIds.Add(item.itemObject.id);
                    equipmentSelectedList.Add(item);
                    item.isSelected = true;

                    if (equipmentSelectedList.Count == Select_Unit_Total_Count)
                    {
                        SetAllItemsEnabled(false);
                    }
                }
            }

            RefreshFootPanel();
        }

        public void OnItemPressCallback(ListItem item)
        {
            // A long press opens the detail view for this weapon and passes this list back to it
            // so the detail view can refer to it.
            UnityEngine.GameObject equipmentDetailObj = GameObject.Instantiate(Resources.Load("prefab/equipmentDetail")) as GameObject;
            equipmentDetailObj.name = "equipmentDetail";
            EquipmentDetail equipmentDetailScript = equipmentDetailObj.GetComponent<EquipmentDetail>();
            equipmentDetailScript.fromUnitCompose = true;
            equipmentDetailScript.SetEquipment(item.itemObject as BEEquipment, equipmentList);
            equipmentDetailScript.equipmentList = this;
            SceneController.GetInstance().PushPrefabWithName(equipmentDetailObj, LanguageJP.EquipmentDetail_Title, false);
        }

        /// <summary>
        /// Only items that are unpicked, without a holder and not favorites are affected: false
        /// marks them selected with the icon hidden so they look locked, and true clears that mark.
        /// </summary>
        private void SetAllItemsEnabled(bool enabled)
        {
            if (enabled)
            {
                foreach (ListItem item in itemList)
                {
                    BEEquipment equipment = item.itemObject as BEEquipment;
                    if (!equipmentSelectedList.Contains(item) && equipment.noHolder && !equipment.is_favorite)
                    {
                         item.isSelected = false;
                        item.selectedIcon.gameObject.SetActive(false);
                    }
                }
            }
            else
            {
                foreach (ListItem item in itemList)
                {
                    BEEquipment equipment = item.itemObject as BEEquipment;
                    if (!equipmentSelectedList.Contains(item) && equipment.noHolder && !equipment.is_favorite)
                    {
                        item.isSelected = true;
                        item.selectedIcon.gameObject.SetActive(false);
                    }
                }
            }
        }

        private bool ItemIsSelected(ListItem item)
        {
            // Checks picks by ListItem reference rather than by equipment id.
            bool isSelected = false;

            for (int i = 0; i < equipmentSelectedList.Count; ++i)
            {
                if (equipmentSelectedList[i] == item)
                {
                    isSelected = true;
                    break;
                }
            }

            return isSelected;
        }

        private bool ItemHasBeenSelected(ListItem item)
        {
            // Matches by id and moves that entry to the end of both lists; for ids [5, 8, 12] and
            // an item with id 8, ids become [5, 12, 8] and the list ends with the given item
            // instead of the old one.
            bool hasBeenSelected = false;

            for (int i = 0; i < equipmentSelectedIds.Count; ++i)
            {
                int id = equipmentSelectedIds[i];

                ListItem selectedItem = equipmentSelectedList[i];

                if (id == item.itemObject.id)
                {
                    equipmentSelectedIds.Remove(id);
                    equipmentSelectedIds.Add(id);

                    equipmentSelectedList.Remove(selectedItem);
                    equipmentSelectedList.Add(item);

                    hasBeenSelected = true;
                    break;
                }
            }

            return hasBeenSelected;
        }

        protected override void OnBtnCancelClicked(UnityEngine.GameObject button)
        {
            // Walks backwards because each step removes from the list being walked.
            for (int i = equipmentSelectedList.Count - 1; i >= 0; --i)
            {
                ListItem item = equipmentSelectedList[i];

                if (item != null)
                {
                    item.isSelected = false;

                    equipmentSelectedIds.Remove(item.itemObject.id);
                    equipmentSelectedList.Remove(item);
                }
            }

            // Unlocks everything, since nothing is picked after the loop.
            SetAllItemsEnabled(true);


            RefreshFootPanel();
        }

        protected override void OnBtnDecideClicked(UnityEngine.GameObject button)
        {
            // Pops this view first; the object returned is the one whose UnitCompose component is
            // refreshed at the end.
            UnityEngine.GameObject homeUnitObj = SceneController.GetInstance().PopPrefab(1);

            // Stored state is replaced, not merged, so the previous decision is cleared and
            // rebuilt from the current picks with a false flag.
            PlayerSceneData.GetInstance().ClearEquipmentDataState();

            for (int i = 0; i < equipmentSelectedList.Count; ++i)
            {
                ListItem item = equipmentSelectedList[i];

                if (item != null)
                {
                    PlayerSceneData.GetInstance().InsertEquipmentDataState((item.itemObject as BEEquipment).id, false);
                }
            }

            // Local picks are cleared once their ids have been written to PlayerSceneData.
            equipmentSelectedIds.Clear();
            equipmentSelectedList.Clear();

            if (homeUnitObj != null)
            {
                UnitCompose unitHomeScript = homeUnitObj.GetComponent<UnitCompose>();

                if (unitHomeScript != null)
                {
                    // Refresh runs after the stored state has been written, so the compose screen
                    // sees the new material list.
                    unitHomeScript.Refresh();
                }
            }        
        }
    }
}
