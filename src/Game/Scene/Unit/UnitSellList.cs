/*
 * Builds and runs a screen that lists the player's units so that up to ten NPC units can be picked
 * and sold. InitializeList makes one list item per unit: the player's own character comes first
 * and always locked, then the NPC units in sorted order. The two selection lists hold the picks at
 * the same index positions, and they survive re-sorts and rebuilds by matching unit ids. Selling
 * runs a chain of steps: the confirm popup, then a BELUnitSellingLogic component, then a result
 * popup, then RequestSuccessful, which drops the sold items and re-binds the rest in sorted order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Game.BusinessEntities;
using Game.GlobalData;
using Game.Language;
using Game.Api.Model.PlayerSignIn;

using Game.Scene.Common;
using Game.Scene.Equipment;

namespace Game.Scene.Unit
{
    public class UnitSellList : UnitList
    {
        /// <summary>
        /// Most units that can be selected at once. Reaching it locks every unselected item, and
        /// dropping back below it unlocks them.
        /// </summary>
        const int Sell_Unit_Total_Count = 10;
        GameObject slotItem;

        /// <summary>
        /// Kept parallel to unitSelectedIds, so the entry at index i in both lists is the same
        /// unit. ItemHasBeenSelected relies on this pairing.
        /// </summary>
        List<ListItem> unitSelectedList;
        List<int> unitSelectedIds;
        /// <summary>
        /// Server time saved on the previous visit to this screen. Units created after it are
        /// flagged as new, and a value of zero or less disables the flag.
        /// </summary>
        int lastCheckTime;
        /// <summary>
        /// NPC units in the current sort order. It is handed to the unit detail view so that view
        /// can step through units in the same order as the list.
        /// </summary>
        List<BEPlayerCharacterInfo> tempCharacterList = new List<BEPlayerCharacterInfo>();//用于存放列表中的unit

        public UnitSellList()
        {
            unitSelectedIds = new List<int>();
            unitSelectedList = new List<ListItem>();
        }

        public void Awake()
        {
            // The old check time must be read before it is overwritten with the current server
            // time, so the new-unit test compares against the previous visit.
            int serverTime = PlayerData.GetCurrentSeverTime();
            lastCheckTime = Setting.getSetting(SettingType.CharacterCheck);
            Setting.UpdateSetting(SettingType.CharacterCheck, serverTime);
        }

        public override void Start()
        {
            FootPanelShow(true, true);
            SetFilterButtonState(BaseList.FilterButtonState.ShowNone);
            
            AddMoveEventHandler();
            // Both coin footer elements are raised by 22 units on this screen only; the base
            // layout is left unchanged.
            needCoinTitle.transform.localPosition = new Vector3(needCoinTitle.transform.localPosition.x, needCoinTitle.transform.localPosition.y + 22.0f, needCoinTitle.transform.localPosition.z);
            needCoinLabel.transform.localPosition = new Vector3(needCoinLabel.transform.localPosition.x, needCoinLabel.transform.localPosition.y + 22.0f, needCoinLabel.transform.localPosition.z);
            
        }

        public override IEnumerator InitializeList()
        {
            SceneController.GetInstance().ShowCommunicationAnimation(true);

            // Restores the last sort order chosen on this screen, which SortEquipmentCallback
            // saves under the same key.
            if (PlayerPrefs.HasKey("UnitSellList_key"))
            {
                SortType = (SortType)PlayerPrefs.GetInt("UnitSellList_key");
            }

            if (rendering)
            {
                yield return true;
            }
            tempCharacterList.Clear();
            rendering = true;
            int index = 0;

            ClearAllItems();

            // The grid's child list is cleared before any items are destroyed or created, then
            // filled again with the new items at the end.
            grid.GetComponent<GALDETRAGrid>().MChildren = null;
            if (slotItem != null)
            {
                Destroy(slotItem);
            }
            BEPlayerCharacterInfo playerCharacter = BEPlayerInfoManager.GetPlayerCharacterInfo();
            if (playerCharacter != null)
            {
                GameObject obj = (GameObject)Instantiate(Resources.Load("prefab/ListItem"));
                obj.name = "playerCharacter";
                obj.transform.parent = grid.transform;
                obj.transform.localScale = new Vector3(1, 1, 1);
                obj.transform.localPosition = new Vector3(640.0f, 0, 0);

                ListItem itemScript = obj.GetComponent<ListItem>();
                itemScript.SetCurrentPartyCharacters(sz);
                itemScript.SetItemData(playerCharacter, ItemType.Character, sortType);
                // The player's own character can never be sold. It is marked selected with its
                // icon hidden, the same locked state used for party and favourite units, and it
                // gets no click handler.
                itemScript.isSelected = true;
                itemScript.selectedIcon.gameObject.SetActive(false);
                itemScript.allowClick = true;
                itemScript.itemPressFunc = OnItemPressCallback;
                
                itemList.Add(itemScript);
                // The player's character counts toward index. For example, the first pause comes
                // after 29 NPC items, and each later pause after 30 more.
                index++;
            }

            List<BEPlayerCharacterInfo> playerNpcCharacters = BEPlayerInfoManager.GetCharactersList();
            if (playerNpcCharacters != null && playerNpcCharacters.Count > 0)
            {
                playerNpcCharacters = SortUnitList.SortUnitListOf(playerNpcCharacters, sortType);

                for (int i = 0; i < playerNpcCharacters.Count; ++i)
                {
                    BEPlayerCharacterInfo playerNpcCharacter = playerNpcCharacters[i];

                    tempCharacterList.Add(playerNpcCharacter);
                    GameObject obj = (GameObject)Instantiate(Resources.Load("prefab/ListItem"));
                    obj.name = string.Format("playerNpcCharacter_{0}", i);
                    obj.transform.parent = grid.transform;
                    obj.transform.localScale = new Vector3(1, 1, 1);
                    obj.transform.localPosition = new Vector3(640.0f, 0, 0);

                    ListItem itemScript = obj.GetComponent<ListItem>();

                    itemScript.SetCurrentPartyCharacters(sz);
                    itemScript.SetItemData(playerNpcCharacter, ItemType.Character, sortType);
                    // Matches this new item to a stored selected id, which keeps a pick made
                    // before the list was rebuilt.
                    itemScript.isSelected = ItemHasBeenSelected(itemScript);
                    itemScript.allowClick = true;
                    // Units in a party or marked favourite are locked and get no click handler, so
                    // they cannot be picked for sale.
                    if (playerNpcCharacter.isAlreadyInParty() || playerNpcCharacter.is_favorite)
                    {
                        itemScript.isSelected = true;
                        itemScript.selectedIcon.gameObject.SetActive(false);
                    }
                    else
                    {
                        itemScript.itemClickFunc = OnItemClickCallback;
                        itemScript.isSelected = false;
                    }

                    if (lastCheckTime > 0 && playerNpcCharacter.createdTime > lastCheckTime)
                    {
                        itemScript.isNew = true;
                    }
                    else
                    {
                        itemScript.isNew = false;
                    }

                    itemScript.itemPressFunc = OnItemPressCallback;
                    
                    itemList.Add(itemScript);
                    index++;
                    // Pauses the coroutine for a frame after every 30 instantiated items so that a
                    // large roster does not stall a single frame.
                    if (index > 29)
                    {
                        index = 0;
                        yield return 1;
                    }
                }
            }

            RefreshFootPanel();
            // AddSlotItem removes itself from the event after it runs, so it fires once per
            // reposition request.
            grid.onReposition += AddSlotItem;
            grid.repositionNow = true;

            List<GameObject> mChildren_new = new List<GameObject>();
            for (int i = 0; i < itemList.Count; i++)
            {
                mChildren_new.Add(itemList[i].gameObject);
            }
            grid.GetComponent<GALDETRAGrid>().MChildren = mChildren_new;
            rendering = false;

            SceneController.GetInstance().ShowCommunicationAnimation(false);
        }

        void AddSlotItem()
        {
            // Unsubscribes first, so the slot is placed once and not again on later repositions.
            grid.onReposition -= AddSlotItem;
            if (itemList.Count < 1)
            {
                return;
            }

            GameObject lastListItem = itemList[itemList.Count - 1].gameObject;
            if (slotItem != null)
            {
                Destroy(slotItem);
            }

            slotItem = (GameObject)Instantiate(Resources.Load("prefab/ListItemSlot"));
            slotItem.name = "equipment_slot";
            slotItem.transform.parent = grid.transform;
            slotItem.transform.localScale = new Vector3(1, 1, 1);
            // Places the slot prefab 120 units below the last list item, at the end of the grid.
            slotItem.transform.localPosition = new Vector3(lastListItem.transform.localPosition.x, lastListItem.transform.localPosition.y - 120.0f, 0);
        }

        void RefreshFootPanel()
        {
            // Adds up the sell price of every selected unit. An empty selection gives 0 and leaves
            // both footer buttons disabled.
            int sellMoney = 0;
            for (int i = 0; i < unitSelectedList.Count; i++)
            {
                ListItem item = unitSelectedList[i];
                sellMoney += (item.itemObject as BEPlayerCharacterInfo).sellPrice;
            }

            getExpLabel.gameObject.SetActive(false);
            getExpTitle.gameObject.SetActive(false);

            selectedCountLabel.text = string.Format("{0}/{1}", unitSelectedList.Count, Sell_Unit_Total_Count);
            needCoinLabel.text = string.Format("{0}", TextFormatter.CommaSeperatedNumberFromInt(sellMoney));

            // When the item count, which includes the player's own character, is above inventory
            // capacity, the text switches to coloured markup. The white label colour is then set
            // so it does not tint that markup.
            if (itemList.Count > BEInventoryManager.GetNPCCharacterInventoryCount()._total_amount)
            {
                lblOwnNum.color = Color.white;
                lblOwnNum.text = string.Format("[e60012]{0}[-][1a8395]/{1}[-]", itemList.Count, BEInventoryManager.GetNPCCharacterInventoryCount()._total_amount);
            }
            else
            {
                // This is the same colour as the capacity part of the over-capacity markup above.
                lblOwnNum.color = new Color(0x1a / 255.0f, 0x83 / 255.0f, 0x95 / 255.0f);
                lblOwnNum.text = string.Format("{0}/{1}", itemList.Count, BEInventoryManager.GetNPCCharacterInventoryCount()._total_amount);
            }

            if (unitSelectedList.Count > 0)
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

        public void RefreshList()
        {
            // Runs only when RequestSuccessful has recorded sold ids in the shared scene data;
            // otherwise the list is left untouched.
            if (PlayerSceneData.GetInstance().playerRemovedItemIds.Count > 0)
            {
                if (slotItem != null)
                {
                    Destroy(slotItem);
                }

                // Items to drop are collected first and removed afterwards, so itemList is not
                // changed while it is being looped over.
                List<ListItem> removeList = new List<ListItem>();

                for (int i = 0; i < itemList.Count; i++)
                {
                    ListItem item = itemList[i];
                    if (PlayerSceneData.GetInstance().playerRemovedItemIds.Contains(item.itemObject.id))
                    {
                        Destroy(item.gameObject);
                        // Each id is removed from the shared set once its item is destroyed, so a
                        // later RefreshList will not match it again.
                        PlayerSceneData.GetInstance().playerRemovedItemIds.Remove(item.itemObject.id);
                        removeList.Add(item);
                    }
                }
                foreach (ListItem item in removeList)
                {
                    itemList.Remove(item);
                }

                RefreshFootPanel();
                // Unlocks every item that selection may have locked, since the sold units no
                // longer count toward the limit.
                SetAllItemsEnabled(true);

                grid.onReposition += AddSlotItem;
                grid.repositionNow = true;

                List<GameObject> mChildren_update = new List<GameObject>();
                for (int i = 0; i < itemList.Count; i++)
                {
                    mChildren_update.Add(itemList[i].gameObject);
                }
                grid.GetComponent<GALDETRAGrid>().MChildren = mChildren_update;
            }
        }
        
        /// <summary>
        /// Re-binds the existing list items to freshly sorted data rather than creating new ones.
        /// It requires itemList to hold the player's item at index 0 followed by one item per NPC
        /// unit.
        /// </summary>
        protected override void SortEquipmentCallback(SortType type, bool needRefresh)
        {
            this.SortType = type;
            // The sort button is re-enabled even when needRefresh is false, so a cancelled sort
            // still leaves the button usable.
            btnSort.GetComponent<BoxCollider>().enabled = true;

            if (!needRefresh)
            {
                return;
            }
            tempCharacterList.Clear();
            BEPlayerCharacterInfo playerCharacter = BEPlayerInfoManager.GetPlayerCharacterInfo();
            ListItem itemScript = (ListItem)itemList[0];
            itemScript.SetItemData(playerCharacter, ItemType.Character, sortType);
            itemScript.isSelected = true;
            itemScript.selectedIcon.gameObject.SetActive(false);
            itemScript.allowClick = true;

            List<BEPlayerCharacterInfo> playerNpcCharacters = BEPlayerInfoManager.GetCharactersList();
            if (playerNpcCharacters != null && playerNpcCharacters.Count > 0)
            {
                playerNpcCharacters = SortUnitList.SortUnitListOf(playerNpcCharacters, sortType);
                // Saves the sort choice for InitializeList to restore, but only when there are NPC
                // units to sort.
                PlayerPrefs.SetInt("UnitSellList_key", (int)sortType);

                for (int i = 0; i < playerNpcCharacters.Count; ++i)
                {
                    BEPlayerCharacterInfo playerNpcCharacter = playerNpcCharacters[i];

                    tempCharacterList.Add(playerNpcCharacter);

                    // Offset by one because index 0 holds the player's own character.
                    ListItem script = (ListItem)itemList[i + 1];

                    script.isSelected = false;
                    script.SetItemData(playerNpcCharacter, ItemType.Character, sortType);

                    // Called so that the stored ListItem for a kept selection is swapped for the
                    // item now showing that unit. The result is then overwritten by one of the two
                    // branches below.
                    script.isSelected = ItemHasBeenSelected(script);

                    script.allowClick = true;
                    if (playerNpcCharacter.isAlreadyInParty() || playerNpcCharacter.is_favorite)
                    {
                        // The click handler is cleared because a recycled item may have shown a
                        // selectable unit before this re-sort.
                        script.itemClickFunc = null;
                        script.isSelected = true;
                        script.selectedIcon.gameObject.SetActive(false);
                    }
                    else
                    {
                        script.itemClickFunc = OnItemClickCallback;
                        script.selectedIcon.gameObject.SetActive(true);
                        // Selection follows the unit id rather than the list position, so picks
                        // stay with their units after the re-sort.
                        script.isSelected = unitSelectedIds.Contains(playerNpcCharacter.id);
                    }

                    if (lastCheckTime > 0 && playerNpcCharacter.createdTime > lastCheckTime)
                    {
                        script.isNew = true;
                    }
                    else
                    {
                        script.isNew = false;
                    }

                }
                // Items were re-bound with selection state only, so the lock applied at the limit
                // has to be applied again.
                if (unitSelectedList.Count == Sell_Unit_Total_Count)
                {
                    SetAllItemsEnabled(false);
                }
            }
        }

        void AddMoveEventHandler() {
            SceneController.GetInstance().onMoveInStart += OnViewMoveInStart;

        }

        void RemoveMoveEventHandler()
        {
            // Skips unsubscribing when no shared SceneController exists.
            if (SceneController.sharedInstance == null)
            return;
            SceneController.GetInstance().onMoveInStart -= OnViewMoveInStart;
        }

        void OnViewMoveInStart(GameObject go)
        {
            // The event fires for every view that moves in, so only this screen's own GameObject
            // is handled.
            if (go != gameObject)
            {
                return;
            }

            if (isFirstLaunch)
            {
                isFirstLaunch = false;
            }


            SceneController.GetInstance().SetMainBackgroundImageType(MainBackGroundImageType.CommonBgWithShadow);
        }

        void OnDestroy()
        {
            if (SceneController.sharedInstance == null)
            return;
            RemoveMoveEventHandler();
        }

        public override void OnItemClickCallback(ListItem item)
        {
            // Toggles the item. Deselecting right at the limit, for example going from 10 to 9,
            // unlocks the other items.
            if (ItemIsSelected(item))
            {
                unitSelectedIds.Remove(item.itemObject.id);
                unitSelectedList.Remove(item);
                item.isSelected = false;
                if (unitSelectedList.Count == Sell_Unit_Total_Count - 1)
                {
                    SetAllItemsEnabled(true);
                }
            }
            else
            {
                // At the limit a click on an unselected item adds nothing and only re-applies the
                // lock.
                if (unitSelectedList.Count < Sell_Unit_Total_Count)
                {
                    unitSelectedIds.Add(item.itemObject.id);
                    unitSelectedList.Add(item);
                    item.isSelected = true;
                }
                if (unitSelectedList.Count == Sell_Unit_Total_Count)
                {
                    SetAllItemsEnabled(false);
                }
            }
            RefreshFootPanel();
        }

        public void OnItemPressCallback(ListItem item)
        {
            GameObject obj = (GameObject)Instantiate(Resources.Load("prefab/UnitDetail"));
            obj.name = "UnitDetail";
            UnitDetail script = obj.GetComponent<UnitDetail>();
            script.isSort = true;
            script.isSell = true;

            script.roleList.Clear();
            // The detail view gets the sorted NPC list, which does not include the player's own
            // character.
            foreach (BEPlayerCharacterInfo character in tempCharacterList)
            {
                script.roleList.Add(character);
            }
            script.SetCharacter(item.itemObject as BEPlayerCharacterInfo, false);
            Game.Scene.Common.SceneController.GetInstance().PushPrefabWithName(obj, LanguageJP.UnitDetail_Tile);
        }

        /// <summary>
        /// Locking reuses the locked-unit look: isSelected is set with the icon hidden, on
        /// unselected NPC units that are not in a party. Unlocking restores only those units that
        /// are also not favourites, so party and favourite units stay locked in both directions.
        /// </summary>
        void SetAllItemsEnabled(bool enabled)
        {
            if (enabled)
            {
                foreach (ListItem item in itemList)
                {
                    BEPlayerCharacterInfo character = item.itemObject as BEPlayerCharacterInfo;
                    if (!unitSelectedList.Contains(item) && character.isNPC && !character.isAlreadyInParty() && !character.is_favorite)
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
                    BEPlayerCharacterInfo character = item.itemObject as BEPlayerCharacterInfo;
                    if (!unitSelectedList.Contains(item) && character.isNPC && !character.isAlreadyInParty())
                    {
                        item.isSelected = true;
                        item.selectedIcon.gameObject.SetActive(false);
                    }
                }
            }
        }

        /// <summary>
        /// Matches by reference, so a ListItem recreated by InitializeList will not match until
        /// ItemHasBeenSelected has swapped it in.
        /// </summary>
        bool ItemIsSelected(ListItem item)
        {
            bool selected = false;
            for (int i = 0; i < unitSelectedList.Count; i++)
            {
                if (unitSelectedList[i] == item)
                {
                    selected = true;
                    break;
                }
            }
            return selected;
        }

        /// <summary>
        /// Looks for the item's unit id among the stored ids. On a match, the id and its paired
        /// ListItem are both moved to the end of their lists, with the new item replacing the old
        /// one. For example, with ids [5,8] and items [a,b], the new item c for unit 5 gives ids
        /// [8,5] and items [b,c], and the pairing holds.
        /// </summary>
        bool ItemHasBeenSelected(ListItem item)
        {
            bool selected = false;

            for (int i = 0; i < unitSelectedIds.Count; i++)
            {
                int selectedId = unitSelectedIds[i];
                ListItem listItem = unitSelectedList[i];

                if (selectedId == item.itemObject.id)
                {
                    unitSelectedIds.Remove(selectedId);
                    unitSelectedIds.Add(selectedId);

                    unitSelectedList.Remove(listItem);
                    unitSelectedList.Add(item);

                    selected = true;
                    break;
                }
            }
            return selected;
        }

        protected override void OnBtnCancelClicked(UnityEngine.GameObject button)
        {
            // Loops backward because each pass removes the current entry from unitSelectedList.
            for (int i = unitSelectedList.Count - 1; i >= 0; i--)
            {
                ListItem item = unitSelectedList[i];
                if (item != null)
                {
                    item.isSelected = false;
                    unitSelectedIds.Remove(item.itemObject.id);
                    unitSelectedList.Remove(item);
                }
            }
            SetAllItemsEnabled(true);
            RefreshFootPanel();
        }

        override protected void OnBtnDecideClicked(UnityEngine.GameObject button)
        {
            // The button collider is disabled when nothing is selected, and this check also guards
            // the empty case.
            if (unitSelectedList.Count > 0)
            {
                GameObject obj = (GameObject)Instantiate(Resources.Load("prefab/equipmentSellConfirm"));
                obj.name = "sellConfirm";
                obj.transform.localPosition = new Vector3(0, 0, 0);
                obj.transform.localScale = new Vector3(1, 1, 1);
                var script = obj.GetComponent<EquipmentSellConfirm>();
                script.itemType = ItemType.Character;
                obj.GetComponent<EquipmentSellConfirm>().ShowSelecedList(unitSelectedList);
                // Selling continues in OnSellCallback once the confirm popup reports which button
                // was pressed.
                obj.GetComponent<EquipmentSellConfirm>().clickEvent = OnSellCallback;
                SceneController.GetInstance().PushInWindowPopup(obj, new Vector3(0, 0, 0), new Vector3(1, 1, 1));

            }
        }

        public void OnSellCallback(PopupButtonType buttonType)
        {
            if (buttonType == PopupButtonType.ButtonTypeCancel)
            {
                SceneController.GetInstance().ClosePopup();
            }
            else if (buttonType == PopupButtonType.ButtonTypeConfirm)
            {
                List<PlayerNpcCharacter> SelectedEquipIds = new List<PlayerNpcCharacter>();

                for (int i = 0; i < unitSelectedList.Count; ++i)
                {
                    ListItem item = unitSelectedList[i];
                    // Looks up the raw NPC record for each selected unit by id in the sign-in
                    // data. Units with no record are left out of the sale request.
                    PlayerNpcCharacter enhanceEquip = PlayerData.playerSignInResponseData.player_npc_character_hb[(item.itemObject as Game.BusinessEntities.BEPlayerCharacterInfo).id] as PlayerNpcCharacter;
                    if (enhanceEquip != null)
                    {
                        SelectedEquipIds.Add(enhanceEquip);
                    }
                }

                // The sale is started by adding the logic component and setting launch.
                // OnSellSuccessfull later removes that component again.
                BELUnitSellingLogic el = gameObject.AddComponent<BELUnitSellingLogic>() as BELUnitSellingLogic;
                el.unitsToBeSold = SelectedEquipIds;
                el.functionDel = OnSellSuccessfull;
                el.launch = true;
            }
        }

        public void OnSellSuccessfull(bool succeed, System.Object obj)
        {
            {
                // The logic component is removed whether or not the sale succeeded.
                BELUnitSellingLogic el = gameObject.GetComponent<BELUnitSellingLogic>();
                if (el != null)
                {
                    DestroyObject(el);
                }
            }
            string message = string.Empty;
            // On failure, no popup is shown and the selection is kept.
            if (succeed)
            {
                BELPlayerNPCUnitEnhanceResponse rsp = (BELPlayerNPCUnitEnhanceResponse)obj;
                // The result message includes medals only when the response reports a positive
                // medal count; otherwise only money is shown.
                if (rsp.medal_num > 0)
                {
                    message = string.Format(LanguageJP.UnitSellResult, TextFormatter.CommaSeperatedNumberFromInt(rsp.player_money), TextFormatter.CommaSeperatedNumberFromInt(rsp.medal_num));
                    SceneController.GetInstance().UpdatePlayerData();
                    MessagePopup popup = SceneController.GetInstance().ShowMessagePopup(1, LanguageJP.UnitSell_Title, message, RequestSuccessful);
                    popup.SetStoneIcon(rsp.player_medal_num, LanguageJP.UnitSell_Title);
                }
                else
                {
                    message = string.Format(LanguageJP.UnitSellResult_1, TextFormatter.CommaSeperatedNumberFromInt(rsp.player_money));
                    SceneController.GetInstance().UpdatePlayerData();
                    MessagePopup popup = SceneController.GetInstance().ShowMessagePopup(1, LanguageJP.UnitSell_Title, message, RequestSuccessful);
                }
            }
        }

        /// <summary>
        /// Runs after the result popup is closed. It turns the current selection into the shared
        /// removed-id set that RefreshList reads.
        /// </summary>
        public void RequestSuccessful(PopupButtonType buttonType)
        {
        //clear
            PlayerSceneData.GetInstance().playerRemovedItemIds.Clear();
            for (int i = 0; i < unitSelectedList.Count; ++i)
            {
                ListItem item = unitSelectedList[i];
                PlayerSceneData.GetInstance().playerRemovedItemIds.Add(item.itemObject.id);
            }

        //after send info to server successfully then remove items
            unitSelectedIds.Clear();
            unitSelectedList.Clear();

            // The sold items must be removed first, so that itemList again has one item per
            // remaining unit when SortEquipmentCallback indexes it.
            RefreshList();
            SortEquipmentCallback(sortType, true);
            SceneController.GetInstance().CloseAllPopup();

        }

    }
}
