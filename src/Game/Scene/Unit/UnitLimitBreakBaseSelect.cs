/*
 * Shows the player's characters as a sorted list from which a limit-break base unit is picked. A
 * tap on an eligible unit opens the limit-break screen, and a press opens the unit detail view.
 * Awake stores the previous character-check time before the list is built, and the list uses it to
 * flag new units. InitializeList creates the list items, while RefreshList and
 * SortEquipmentCallback reuse them when the view is shown again or re-sorted. tempCharacterList is
 * kept in the same order as the displayed items so the detail view receives that order.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Game.Api.Model.Awake;
using Game.BusinessEntities;
using Game.GlobalData;
using Game.Scene.Common;
using Game.Scene.Equipment;
using Game.Scene.Tutorial;

namespace Game.Scene.Unit {

    /// <summary>
    /// ユニット限界突破ベース選択
    /// </summary>
    public class UnitLimitBreakBaseSelect : UnitList
    {
        /// <summary>
        /// Server time of the previous visit, read in Awake; units created after it are flagged
        /// new.
        /// </summary>
        private int lastCheckTime;

        /// <summary>
        /// Characters in the order currently displayed, rebuilt by each list rebuild, refresh or
        /// sort and handed whole to the detail view.
        /// </summary>
        private List<BEPlayerCharacterInfo> tempCharacterList = new List<BEPlayerCharacterInfo>();

        public UnitLimitBreakBaseSelect()
        {
        }

        public void Awake()
        {
            // The old setting must be read before it is overwritten with the current time; in the
            // reverse order lastCheckTime would equal now and no unit would be flagged new.
            int serverTime = PlayerData.GetCurrentSeverTime();
            lastCheckTime = Setting.getSetting(SettingType.CharacterCheck);
            Setting.UpdateSetting(SettingType.CharacterCheck, serverTime);
        }

        public override void Start()
        {
            FootPanelShow(false, true);

            SetFilterButtonState(BaseList.FilterButtonState.ShowNone);
            AddMoveEventHandler();
            GetComponentInChildren<GALDETRAGrid>().cullContent = false;
        }

        public override IEnumerator InitializeList()
        {
            SceneController.GetInstance().ShowCommunicationAnimation(true);

            // Restores the sort order saved by SortEquipmentCallback, so the list opens in the
            // order last chosen.
            if (PlayerPrefs.HasKey("UnitLimitBreakBaseSelect_key"))
            {
                this.SortType = (SortType)PlayerPrefs.GetInt("UnitLimitBreakBaseSelect_key");
            }

            if (rendering)
            {
                yield return true;
            }

            this.tempCharacterList.Clear();

            this.rendering = true;
            int index = 0;

            this.ClearAllItems();
            // The grid's child list is cleared before items are destroyed and recreated, and is
            // set again from the new items once the loop ends.
            this.grid.GetComponent<GALDETRAGrid>().MChildren = null;

            List<BEPlayerCharacterInfo> playerNpcCharacters = BEPlayerInfoManager.GetCharactersList();
            if (playerNpcCharacters != null && playerNpcCharacters.Count > 0)
            {
                playerNpcCharacters = SortUnitList.SortUnitListOf(playerNpcCharacters, this.sortType);

                for (int i = 0; i < playerNpcCharacters.Count; i++)
                {
                    BEPlayerCharacterInfo playerNpcCharacter = playerNpcCharacters[i];

                    this.tempCharacterList.Add(playerNpcCharacter);

                    GameObject item = (GameObject)GameObject.Instantiate(Resources.Load("prefab/ListItem"));
                    item.name = string.Format("playerNpcCharacter_{0}", i);
                    item.transform.parent = this.grid.transform;
                    item.transform.localScale = new Vector3(1f, 1f, 1f);
                    item.transform.localPosition = new Vector3(640f, 0f, 0f);
                    ListItem itemScript = item.GetComponent<ListItem>();
                    itemScript.SetCurrentPartyCharacters(sz);
                    itemScript.SetItemData(playerNpcCharacter, ItemType.Character, this.sortType);
                    itemScript.allowClick = true;

                    // A unit is tappable only while its awaked_num is below the common maximum and
                    // master data has an awake receipt list for its kind; otherwise it is flagged
                    // selected with its icon hidden and gets no click handler.
                    List<MCharacterAwakeReceipt> characterReceptList = MasterData.GetMCharacterAwakeReceiptList(playerNpcCharacter.characterKindId);

                    if (playerNpcCharacter.awaked_num < MasterData.mCharacterAwakeCommon.max_awaked_num && characterReceptList != null)
                    {
                        itemScript.isSelected = false;
                        itemScript.itemClickFunc = OnItemClickCallback;
                    }
                    else
                    {
                        itemScript.isSelected = true;
                        itemScript.selectedIcon.gameObject.SetActive(false);
                        itemScript.itemClickFunc = null;
                    }

                    // With no stored check time (0 or less) nothing is flagged new; otherwise a
                    // unit is new only if created strictly after that time.
                    if (this.lastCheckTime > 0 && playerNpcCharacter.createdTime > this.lastCheckTime)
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

                    // Yields once per 30 items to spread instantiation over frames; with 65
                    // characters it yields after the 30th and 60th items.
                    if (index > 29)
                    {
                        index = 0;
                        yield return 1;
                    }
                }//for
            }

            // The shown count is one more than the listed items, so 40 items display as 41.
            int characterCount = 1;
            characterCount += itemList.Count;
            ShowCount(characterCount);

            grid.repositionNow = true;

            List<GameObject> mChildren = new List<GameObject>();
            for (int i = 0; i < itemList.Count; i++)
            {
                mChildren.Add(itemList[i].gameObject);
            }
            this.grid.GetComponent<GALDETRAGrid>().MChildren = mChildren;

            rendering = false;

            SceneController.GetInstance().ShowCommunicationAnimation(false);
        }

        /// <summary>
        /// Colors the count against the inventory's total capacity: above it, the count is shown in
        /// a red markup tag; at or below it, in plain text.
        /// </summary>
        private void ShowCount(int characterCount)
        {
            if (characterCount > BEInventoryManager.GetNPCCharacterInventoryCount()._total_amount)
            {
                this.lblOwnNum.color = Color.white;

                this.lblOwnNum.text = string.Format("[e60012]{0}[-][1a8395]/{1}[-]", characterCount, BEInventoryManager.GetNPCCharacterInventoryCount()._total_amount);
            }
            else
            {
                // This float color is the same 1a8395 color used for the capacity part of the
                // over-capacity markup (26/255, 131/255, 149/255).
                this.lblOwnNum.color = new Color(0.101960786f, 0.5137255f, 0.58431375f);

                this.lblOwnNum.text = string.Format("{0}/{1}", characterCount, BEInventoryManager.GetNPCCharacterInventoryCount()._total_amount);
            }
        }

        /// <summary>
        /// Updates the existing items in place instead of recreating them: item i gets the i-th
        /// sorted character, and items beyond the character count are destroyed. No new items are
        /// created, so when characters outnumber items the extra characters are not shown. The
        /// count starts at 1 plus one per reused item, matching InitializeList.
        /// </summary>
        public void RefreshList()
        {
            // A full refresh is needed only when another screen changed an item or removed items;
            // otherwise a re-sort of the existing items suffices.
            if (PlayerSceneData.GetInstance().playerChangedItemId != -1 || PlayerSceneData.GetInstance().playerRemovedItemIds.Count > 0)
            {
                List<BEPlayerCharacterInfo> playerNpcCharacters = BEPlayerInfoManager.GetCharactersList();
                playerNpcCharacters = SortUnitList.SortUnitListOf(playerNpcCharacters, this.sortType);

                this.tempCharacterList.Clear();
                this.tempCharacterList.AddRange(playerNpcCharacters);

                int characterCount = 1;

                List<ListItem> newItemList = new List<ListItem>();

                for (int i = 0; i < this.itemList.Count; i++)
                {
                    if (i < playerNpcCharacters.Count)
                    {
                        ListItem itemScript = this.itemList[i];
                        characterCount++;

                        newItemList.Add(itemScript);

                        BEPlayerCharacterInfo playerNpcCharacter = playerNpcCharacters[i];

                        itemScript.SetCurrentPartyCharacters(sz);
                        itemScript.SetItemData(playerNpcCharacter, ItemType.Character, this.sortType);
                        itemScript.allowClick = true;

                        List<MCharacterAwakeReceipt> characterReceptList = MasterData.GetMCharacterAwakeReceiptList(playerNpcCharacter.characterKindId);

                        if (playerNpcCharacter.awaked_num < MasterData.mCharacterAwakeCommon.max_awaked_num && characterReceptList != null)
                        {
                            itemScript.isSelected = false;
                            itemScript.itemClickFunc = OnItemClickCallback;
                        }
                        else
                        {
                            itemScript.isSelected = true;
                            itemScript.selectedIcon.gameObject.SetActive(false);
                            itemScript.itemClickFunc = null;
                        }

                        if (this.lastCheckTime > 0 && playerNpcCharacter.createdTime > this.lastCheckTime)
                        {
                            itemScript.isNew = true;
                        }
                        else
                        {
                            itemScript.isNew = false;
                        }
                        itemScript.itemPressFunc = OnItemPressCallback;
                    }
                    else
                    {
                        UnityEngine.GameObject.Destroy(this.itemList[i].gameObject);
                    }
                }

                ShowCount(characterCount);
                // Only the surviving items are kept, so later sorts and clicks never touch
                // destroyed objects.
                this.itemList = newItemList;
                StartCoroutine(RepositionGrid());
            }
            else
            {
                this.SortEquipmentCallback(this.sortType, true);
            }
        }

        /// <summary>
        /// Destroy takes effect at the end of the frame, so this waits one frame before scanning
        /// the grid's children. Otherwise destroyed items would still be counted and repositioned.
        /// </summary>
        private IEnumerator RepositionGrid()
        {
            yield return 1;
            List<GameObject> mChildren = new List<GameObject>();
            for (int i = 0; i < this.grid.transform.childCount; i++)
            {
                mChildren.Add(this.grid.transform.GetChild(i).gameObject);
            }
            this.grid.GetComponent<GALDETRAGrid>().MChildren = mChildren;
            grid.repositionNow = true;
        }

        /// <summary>
        /// Stores the chosen sort type and re-enables the sort button. It rebuilds item contents
        /// only when needRefresh is set. Each character in sorted order is written into itemList at
        /// the same index, so itemList must hold at least as many items as there are characters.
        /// Unlike RefreshList, it does not reset party or press handlers.
        /// </summary>
        protected override void SortEquipmentCallback(SortType type, bool needRefresh)
        {
            this.SortType = type;
            this.btnSort.GetComponent<BoxCollider>().enabled = true;

            if (!needRefresh)
            {
                return;
            }

            this.tempCharacterList.Clear();

            List<BEPlayerCharacterInfo> playerNpcCharacters = BEPlayerInfoManager.GetCharactersList();

            if (playerNpcCharacters != null && playerNpcCharacters.Count > 0)
            {
                playerNpcCharacters = SortUnitList.SortUnitListOf(playerNpcCharacters, this.sortType);
                // The sort type is persisted only when there is at least one character;
                // InitializeList reads it back.
                PlayerPrefs.SetInt("UnitLimitBreakBaseSelect_key", (int)this.sortType);

                int j = 0;
                for (int i = 0; i < playerNpcCharacters.Count; i++)
                {
                    BEPlayerCharacterInfo playerNpcCharacter = playerNpcCharacters[i];

                    this.tempCharacterList.Add(playerNpcCharacter);

                    ListItem itemScript = this.itemList[j];
                    j++;
                    itemScript.SetItemData(playerNpcCharacter, ItemType.Character, this.sortType);

                    List<MCharacterAwakeReceipt> characterReceptList = MasterData.GetMCharacterAwakeReceiptList(playerNpcCharacter.characterKindId);

                    if (playerNpcCharacter.awaked_num < MasterData.mCharacterAwakeCommon.max_awaked_num && characterReceptList != null)
                    {
                        itemScript.isSelected = false;
                        itemScript.itemClickFunc = OnItemClickCallback;
                    }
                    else
                    {
                        itemScript.isSelected = true;
                        itemScript.selectedIcon.gameObject.SetActive(false);
                        itemScript.itemClickFunc = null;
                    }

                    if (this.lastCheckTime > 0 && playerNpcCharacter.createdTime > this.lastCheckTime)
                    {
                        itemScript.isNew = true;
                    }
                    else
                    {
                        itemScript.isNew = false;
                    }
                }
            }
        }

        /// <summary>
        /// Opens the limit-break max popup inside the current window.
        /// </summary>
        public void UnitEnhanceMaxLvPopUp()
        {
            GameObject maxPopUp = (GameObject)GameObject.Instantiate(Resources.Load("prefab/LimitBreakMaxPopUp"));
            SceneController.GetInstance().PushInWindowPopup(maxPopUp, Vector3.zero, Vector3.one, null, false);
        }

        /// <summary>
        /// Closes the current popup, whatever button was pressed.
        /// </summary>
        private void MaxLevelPopUp(PopupButtonType button)
        {
            SceneController.GetInstance().ClosePopup(false);
        }

        /// <summary>
        /// Subscribed in Start and removed in OnDestroy, so the handlers live as long as this list
        /// object.
        /// </summary>
        private void AddMoveEventHandler()
        {
            SceneController.GetInstance().onMoveInStart += OnViewMoveInStart;
            SceneController.GetInstance().onMoveInComplete += this.OnViewMoveInComplete;
        }

        private void RemoveMoveEventHandler()
        {
            SceneController.GetInstance().onMoveInStart -= OnViewMoveInStart;
            SceneController.GetInstance().onMoveInComplete -= this.OnViewMoveInComplete;
        }

        /// <summary>
        /// Move events fire for every view, so only this list's own arrival triggers the tutorial
        /// page.
        /// </summary>
        private void OnViewMoveInComplete(GameObject go)
        {
            if (go != this.gameObject)
            {
                return;
            }

            // チュートリアル
            TutorialController.TutorialSecond(TutorialSecondPageType.UnitEnhanceBase);
        }

        private void OnViewMoveInStart(GameObject go)
        {
            if (go != this.gameObject)
            {
                return;
            }

            // The first arrival only clears the removed-item ids, because the list was just built
            // by InitializeList. Every later return calls RefreshList to pick up changes made on
            // other screens.
            if (isFirstLaunch)
            {
                isFirstLaunch = false;
                PlayerSceneData.GetInstance().playerRemovedItemIds.Clear();
            }
            else
            {
                RefreshList();
            }

            SceneController.GetInstance().SetMainBackgroundImageType(MainBackGroundImageType.CommonBgWithShadow, false, 0);
        }

        private void OnDestroy()
        {
            // Unsubscribes only while the scene controller's shared instance still exists.
            if (SceneController.sharedInstance == null)
            {
                return;
            }

            RemoveMoveEventHandler();
        }

        /// <summary>
        /// Only reachable for eligible units, since ineligible items get no click handler. Opens
        /// the limit-break screen with the tapped unit as its base.
        /// </summary>
        public override void OnItemClickCallback(ListItem item)
        {
            GameObject cardLimitBreakObj = (GameObject)GameObject.Instantiate(Resources.Load("prefab/UnitLimitBreak"));
            cardLimitBreakObj.name = "unitLimitBreak";

            BEPlayerCharacterInfo baseUnit = item.itemObject as BEPlayerCharacterInfo;
            cardLimitBreakObj.GetComponent<UnitLimitBreak>().SetBaseUnit(baseUnit);

            SceneController.GetInstance().PushPrefabWithName(cardLimitBreakObj, Language.LanguageJP.UnitLimitBreak_Title, false);
        }

        /// <summary>
        /// Opens the unit detail view for the pressed unit and passes it the whole list in
        /// displayed order, with sorting on and the hero excluded.
        /// </summary>
        public void OnItemPressCallback(ListItem item)
        {
            GameObject list = (GameObject)GameObject.Instantiate(Resources.Load("prefab/UnitDetail"));
            list.name = "UnitDetail";
            UnitDetail script = list.GetComponent<UnitDetail>();
            script.isSort = true;
            script.excludeHero = true;
            // roleList is cleared before filling, so repeated presses do not add the same
            // characters twice.
            script.roleList.Clear();

            foreach (BEPlayerCharacterInfo character in this.tempCharacterList)
            {
                script.roleList.Add(character);
            }

            BEPlayerCharacterInfo baseUnit = item.itemObject as BEPlayerCharacterInfo;

            script.SetCharacter(baseUnit, false);
            SceneController.GetInstance().PushPrefabWithName(list, Language.LanguageJP.UnitDetail_Tile, false);
        }
    }
}
