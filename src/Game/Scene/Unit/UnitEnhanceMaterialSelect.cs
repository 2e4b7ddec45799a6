/*
 * Lets the player pick up to ten material characters for an enhancement from a grid of their NPC
 * characters, and shows the exp, coin and stone totals for the current pick. Awake reads the
 * previous CharacterCheck time before storing the current server time, and the list build uses
 * that earlier time to flag characters created since then as new. InitializeList builds one
 * ListItem per shown character and restores earlier picks from PlayerSceneData.
 * SortEquipmentCallback later rebinds those same items in a new order instead of rebuilding them.
 * Clicks keep unitSelectedList and unitSelectedIds in step, RefreshFootPanel recomputes the totals
 * from them, and decide writes the pick back to PlayerSceneData.
 */
using System.Collections;
using System.Collections.Generic;
using Game.BusinessEntities;
using Game.Language;
using Game.Scene.Common;
using UnityEngine;

namespace Game.Scene.Unit
{
    /// <summary>
    /// Members used here but not declared here, such as itemList, grid, sortType, rendering,
    /// isFirstLaunch, the foot-panel labels and the decide and cancel buttons, come from UnitList.
    /// </summary>
    public class UnitEnhanceMaterialSelect : UnitList
    {
        /// <summary>
        /// Cap on materials: reaching it locks every unpicked item through
        /// SetAllItemsEnabled(false), and dropping back to one below it unlocks them.
        /// </summary>
        private const int Select_Unit_Total_Count = 10;
        /// <summary>
        /// Paired with unitSelectedIds by position: entry i here is the item showing the character
        /// whose id is entry i there, and every place that changes one list also changes the other.
        /// </summary>
        private List<ListItem> unitSelectedList;
        private List<int> unitSelectedIds;
        /// <summary>
        /// Character whose SceneUnitData has baseUnit set; it is left out of the grid, and exp and
        /// coin totals are computed against it.
        /// </summary>
        private BEPlayerCharacterInfo enhanceBaseCharacter;
        /// <summary>
        /// ListItemSlot instance placed under the last grid item; any earlier one is destroyed
        /// before a new one is made.
        /// </summary>
        private GameObject slotItem;
        /// <summary>
        /// Every character from the sorted list, in order, including the base and non-NPC ones that
        /// get no grid item; the detail popup receives it as its browse list.
        /// </summary>
        List<BEPlayerCharacterInfo> tempCharacterList = new List<BEPlayerCharacterInfo>();

        /// <summary>
        /// CharacterCheck time stored before this view's Awake replaced it; a value of zero or less
        /// marks no character as new.
        /// </summary>
        int lastCheckTime;

        public UnitEnhanceMaterialSelect()
        {
            unitSelectedList = new List<ListItem>();
            unitSelectedIds = new List<int>();
        }

        public void Awake()
        {
            // The old setting is read before the current server time overwrites it, so swapping
            // these two calls would compare against the time just stored.
            int t = Game.GlobalData.PlayerData.GetCurrentSeverTime();
            lastCheckTime = Common.Setting.getSetting(Common.SettingType.CharacterCheck);
            Common.Setting.UpdateSetting(Common.SettingType.CharacterCheck, t);
        }

        public override void Start()
        {
            // The move-in subscription made here is removed in OnDestroy.
            FootPanelShow(true);
            SetFilterButtonState(Equipment.BaseList.FilterButtonState.ShowNone);
            AddMoveEventHandler();
        }

        /// <summary>
        /// Coroutine that rebuilds the grid from scratch, yielding every 30 items so instantiation
        /// is spread over frames.
        /// </summary>
        public override IEnumerator InitializeList()
        {
            // Hidden again once the build finishes, at the end of this coroutine.
            Common.SceneController.GetInstance().ShowCommunicationAnimation(true);

            // Restores the sort order that SortEquipmentCallback saves under the same key.
            if (PlayerPrefs.HasKey("UnitEnhanceMaterialSelect_key"))
            {
                SortType = (SortType)PlayerPrefs.GetInt("UnitEnhanceMaterialSelect_key");
            }

            // If a build is already running, this yields once and then carries on.
            if (rendering)
            {
                yield return true;
            }
            tempCharacterList.Clear();

            rendering = true;
            int index = 0;

            // Picks are cleared here and rebuilt below from PlayerSceneData, not kept from the
            // previous build.
            unitSelectedList.Clear();
            unitSelectedIds.Clear();
            ClearAllItems();

            // Emptied while items are destroyed and recreated, then reassigned from the new
            // itemList after the loop.
            grid.GetComponent<GALDETRAGrid>().MChildren = null;

            if (slotItem != null)
            {
                Object.Destroy(slotItem);
            }

            //先取主角
            BEPlayerCharacterInfo playerCharacter = BEPlayerInfoManager.GetPlayerCharacterInfo();
            // The player character is checked only for base status (scene data slot 0); it never
            // gets a grid item.
            if (playerCharacter != null)
            {
                SceneUnitData data = PlayerSceneData.GetInstance().GetUnitItemState(0);
                if (data != null && data.baseUnit)
                {
                    enhanceBaseCharacter = playerCharacter;
                }
            }

            //再取npc
            List<BEPlayerCharacterInfo> playerNpcCharacters = BEPlayerInfoManager.GetCharactersList();
            if (playerNpcCharacters != null && playerNpcCharacters.Count > 0)
            {
                // The sorted order decides item positions, which SortEquipmentCallback relies on
                // to map characters back onto the same items.
                playerNpcCharacters = Equipment.SortUnitList.SortUnitListOf(playerNpcCharacters, sortType);
                for (int i = 0; i < playerNpcCharacters.Count; i++)
                {
                    BEPlayerCharacterInfo playerNpcCharacter = playerNpcCharacters[i];

                    //添加过滤功能
                    tempCharacterList.Add(playerNpcCharacter);

                    SceneUnitData data = PlayerSceneData.GetInstance().GetUnitItemState(playerNpcCharacter.id);
                    // The base character is recorded and skipped, so it never shows as a pickable
                    // material.
                    if (data != null && data.baseUnit)
                    {
                        enhanceBaseCharacter = playerNpcCharacter;
                        continue;
                    }

                    // Non-NPC characters stay in tempCharacterList but get no grid item.
                    if (!playerNpcCharacter.isNPC)
                    {
                        continue;
                    }

                    GameObject item = Instantiate(Resources.Load("prefab/ListItem")) as GameObject;
                    item.name = string.Format("playerNpcCharacter_{0}", i);
                    item.transform.parent = grid.transform;
                    item.transform.localScale = new Vector3(1, 1, 1);
                    // Starting position only; the grid reposition requested after the loop sets
                    // the final layout.
                    item.transform.localPosition = new Vector3(640f, 0f, 0f);
                    ListItem itemScript = item.GetComponent<ListItem>();
                    itemScript.SetCurrentPartyCharacters(sz);
                    itemScript.SetItemData(playerNpcCharacter, ItemType.Character, sortType);
                    // Checks the character's id against ids already restored earlier in this loop.
                    itemScript.isSelected = ItemHasBeenSelected(itemScript);

                    //只要在 队伍 或者 收藏夹的 都不能选择
                    if (playerNpcCharacter.isAlreadyInParty() || playerNpcCharacter.is_favorite)
                    {
                        // Shown as taken but with its check icon hidden, and clicks are blocked.
                        itemScript.allowClick = false;
                        itemScript.isSelected = true;
                        itemScript.selectedIcon.gameObject.SetActive(false);
                    }

                    // 判断是否是新角色
                    if(lastCheckTime > 0 && playerNpcCharacter.createdTime > lastCheckTime)
                    {
                        itemScript.isNew = true;
                    }
                    else
                    {
                        itemScript.isNew = false;
                    }

                    itemScript.itemClickFunc = OnItemClickCallback;
                    itemScript.itemPressFunc = OnItemPressCallback;
                    itemList.Add(itemScript);
                    // Scene data for a non-base character means it was an earlier pick, so it is
                    // marked selected and added back to both lists, and clickability comes from
                    // that data.
                    if (data != null)
                    {
                        itemScript.allowClick = data.allowClick;
                        itemScript.isSelected = true;
                        if (!data.baseUnit)
                        {
                            // Guards against adding the same item to the picks twice.
                            if (!unitSelectedList.Contains(itemScript))
                            {
                                unitSelectedIds.Add((int)playerNpcCharacter.id);
                                unitSelectedList.Add(itemScript);
                            }
                        }
                        else
                        {
                            enhanceBaseCharacter = playerNpcCharacter;
                            itemScript.selectedIcon.gameObject.SetActive(false);
                            itemScript.partyIcon.gameObject.SetActive(false);
                            itemScript.lblEquiped.gameObject.SetActive(false);
                        }
                    }

                    index++;

                    // The check runs after the increment, so the coroutine yields after the 30th,
                    // 60th and each further 30th item, and the count restarts from zero.
                    if (index > 29)
                    {
                        index = 0;
                        yield return 1;
                    }
                }

                // If the restored picks already fill the cap, every other item is locked at once.
                if (unitSelectedList.Count == Select_Unit_Total_Count)
                {
                    SetAllItemsEnabled(false);
                }
            }

            RefreshFootPanel();

            if (itemList.Count > 0)
            {
                ShowNoItemPanel(false, ItemType.Character);
            }
            else
            {
                ShowNoItemPanel(true, ItemType.Character);
            }

            // AddSlotItem runs after the next reposition, so the last item's final position is
            // known; AddSlotItem unsubscribes itself.
            grid.onReposition += new UIGrid.OnReposition(this.AddSlotItem);
            grid.repositionNow = true;

            List<GameObject> mChildren = new List<GameObject>();
            for (int i = 0; i < itemList.Count; i++)
            {
                ListItem listItem = itemList[i];
                mChildren.Add(listItem.gameObject);
            }
            grid.GetComponent<GALDETRAGrid>().MChildren = mChildren;

            rendering = false;

            Common.SceneController.GetInstance().ShowCommunicationAnimation(false);
        }

        /// <summary>
        /// Puts the slot 120 units below the last list item, one grid row further down.
        /// </summary>
        private void AddSlotItem()
        {
            grid.onReposition -= new UIGrid.OnReposition(this.AddSlotItem);
            // With no items, no slot is made.
            if (itemList.Count < 1)
            {
                return;
            }
            GameObject item = itemList[itemList.Count - 1].gameObject;
            if (slotItem != null)
            {
                Object.Destroy(slotItem);
            }
            slotItem = Instantiate(Resources.Load("prefab/ListItemSlot")) as GameObject;
            slotItem.name = "equipment_slot";
            slotItem.transform.parent = grid.transform;
            slotItem.transform.localScale = new Vector3(1, 1, 1);
            slotItem.transform.localPosition = new Vector3(item.transform.localPosition.x, item.transform.localPosition.y - 120f, 0f);
        }

        private void RefreshFootPanel()
        {
            // Shows picks against the cap, for example "3/10".
            selectedCountLabel.text = selectedCountLabel.text = string.Format("{0}/{1}", unitSelectedList.Count, Select_Unit_Total_Count);
            getExpLabel.text = string.Format("{0}",
                                             TextFormatter.CommaSeperatedNumberFromInt(
                                                 EnhanceGetExp(unitSelectedList)));

            needCoinTitle.text = LanguageJP.UnitEnhance_NeedCoin_Title;

            needCoinLabel.text = string.Format("{0}",
                                               TextFormatter.CommaSeperatedNumberFromInt(
                                                   EnhanceNeedCoins(unitSelectedList)));
            stoneTitle.gameObject.SetActive(true);
            stonevalue.gameObject.SetActive(true);
            stonevalue.text = string.Format("{0}", TextFormatter.CommaSeperatedNumberFromInt(EnhanceGetStone(unitSelectedList)));

            // Adds one for the player character, who is not in the characters list: 49 NPCs give
            // 50, which is then compared with the inventory total.
            int characterCount = 1;
            if (BEPlayerInfoManager.GetCharactersList() != null)
                characterCount += BEPlayerInfoManager.GetCharactersList().Count;
            // When the owned count exceeds the inventory total, the label uses inline color markup
            // with the count and the total in separate colors.
            if (characterCount > BEInventoryManager.GetNPCCharacterInventoryCount()._total_amount)
            {
                lblOwnNum.color = new Color(1.0f, 1.0f, 1.0f);
                lblOwnNum.text = string.Format("[e60012]{0}[-][1a8395]/{1}[-]", characterCount, BEInventoryManager.GetNPCCharacterInventoryCount()._total_amount);
            }
            else
            {
                lblOwnNum.color = new Color(0.101960786f, 0.5137255f, 0.58431375f);
                lblOwnNum.text = string.Format("{0}/{1}", characterCount,
                                   BEInventoryManager.GetNPCCharacterInventoryCount()._total_amount);
            }

			// With any pick, both buttons are enabled.
			if (unitSelectedList.Count > 0)
			{
				btnDecide.GetComponent<UISprite>().spriteName = "commonSelectBtn_left";
				btnDecide.GetComponent<BoxCollider>().enabled = true;
				btnCancel.GetComponent<UISprite>().spriteName = "commonSelectBtn_right";
				btnCancel.GetComponent<BoxCollider>().enabled = true;
			}
			else
			{
				// With no pick, decide stays usable only when PlayerSceneData reports more than
				// one selected unit, so the stored materials can be cleared by deciding with
				// nothing picked; cancel is disabled.
				if (PlayerSceneData.GetInstance().GetAllSelectedUnit().Count>1)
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

        /// <summary>
        /// Re-sorts and rebinds the existing items in place, applying the same base and non-NPC
        /// skips as InitializeList so that each shown character lands on the next item in itemList.
        /// Both lists keep their picks; ItemHasBeenSelected moves each pick to whichever item now
        /// shows that character.
        /// </summary>
        protected override void SortEquipmentCallback(SortType type, bool needRefresh)
        {
            SortType = type;
            // Makes the sort button clickable again whether or not a refresh follows.
            btnSort.GetComponent<BoxCollider>().enabled = true;

            if (!needRefresh)
            {
                return;
            }
            tempCharacterList.Clear();

            List<BEPlayerCharacterInfo> playerNpcCharacters = BEPlayerInfoManager.GetCharactersList();
            if (playerNpcCharacters != null && playerNpcCharacters.Count > 0)
            {
                playerNpcCharacters = Equipment.SortUnitList.SortUnitListOf(playerNpcCharacters, sortType);
                // The sort order is saved only when a refresh is requested and there are
                // characters to sort.
                PlayerPrefs.SetInt("UnitEnhanceMaterialSelect_key", (int)sortType);

                int itemIndex = 0;
                for (int i = 0; i < playerNpcCharacters.Count; i++)
                {
                    BEPlayerCharacterInfo playerNpcCharacter = playerNpcCharacters[i];
                    tempCharacterList.Add(playerNpcCharacter);

                    SceneUnitData data = PlayerSceneData.GetInstance().GetUnitItemState(playerNpcCharacter.id);
                    if (data != null && data.baseUnit)
                    {
                        continue;
                    }

                    if (!playerNpcCharacter.isNPC)
                    {
                        continue;
                    }

                    // itemIndex advances only for characters that get an item, matching the build
                    // order.
                    ListItem itemScript = itemList[itemIndex];
                    itemIndex++;
                    // The item may have shown a different character before, so its flags are reset
                    // before it is rebound.
                    itemScript.allowClick = true;
                    itemScript.isSelected = false;
                    itemScript.SetCurrentPartyCharacters(sz);

                    itemScript.SetItemData(playerNpcCharacter, ItemType.Character, sortType);
                    itemScript.isSelected = ItemHasBeenSelected(itemScript);

                    //只要在 队伍 或者 收藏夹的 都不能选择
                    if (playerNpcCharacter.isAlreadyInParty() || playerNpcCharacter.is_favorite)
                    {
                        itemScript.allowClick = false;
                        itemScript.isSelected = true;
                        itemScript.selectedIcon.gameObject.SetActive(false);
                    }

                    // 判断是否是新角色
                    if (lastCheckTime > 0 && playerNpcCharacter.createdTime > lastCheckTime)
                    {
                        itemScript.isNew = true;
                    }
                    else
                    {
                        itemScript.isNew = false;
                    }

                    // Scene data marks the item selected and sets its clickability, but unlike
                    // InitializeList it does not add it to the pick lists.
                    if (data != null)
                    {
                        itemScript.allowClick = data.allowClick;
                        itemScript.isSelected = true;
                    }
                }
            }

            if (itemList.Count > 0)
            {
                ShowNoItemPanel(false, ItemType.Character);
            }
            else
            {
                ShowNoItemPanel(true, ItemType.Character);
            }

            if (unitSelectedList.Count == Select_Unit_Total_Count)
            {
                SetAllItemsEnabled(false);
            }
        }

        /// <summary>
        /// Sums each pick's exp against the base character: picks giving 100 and 250 total 350.
        /// </summary>
        private int EnhanceGetExp(List<ListItem> selectdList)
        {
            int exp = 0;
            foreach (ListItem item in selectdList)
            {
                BEPlayerCharacterInfo itemObject = (item.itemObject) as BEPlayerCharacterInfo;
                exp += itemObject.GetEnhanceExpForBase(enhanceBaseCharacter);
            }
            return exp;
        }

        /// <summary>
        /// Sums the medalNum of every pick.
        /// </summary>
        private int EnhanceGetStone(List<ListItem> selectdList)
        {
            int stone = 0;
            foreach (ListItem item in selectdList)
            {
                BEPlayerCharacterInfo itemObject = (item.itemObject) as BEPlayerCharacterInfo;
                stone += itemObject.medalNum;
            }
            return stone;
        }

        /// <summary>
        /// Coin cost comes from BLLCharacterPrdicate for the base and all picks, and the label
        /// turns red when the cost exceeds the player's money: 5,000 against 3,000 is red. It also
        /// sets needCoinLabel's color, so it must run while that label exists.
        /// </summary>
        private int EnhanceNeedCoins(List<ListItem> selectdList)
        {
            if (selectdList.Count > 0)
            {
                List<BEPlayerCharacterInfo> selectedCharactersList = new List<BEPlayerCharacterInfo>();
                foreach (ListItem item in selectdList)
                {
                    BEPlayerCharacterInfo itemObject = (item.itemObject) as BEPlayerCharacterInfo;
                    selectedCharactersList.Add(itemObject);
                }

                int coins = BLLCharacterPrdicate.EnhanceSumCoinsForBEPlayerCharacter(enhanceBaseCharacter,
                                                                                     selectedCharactersList);

                if (coins > GlobalData.PlayerData.playerSignInResponseData.player.money)
                {
                    needCoinLabel.color = Color.red;
                }
                else
                {
                    needCoinLabel.color = Color.white;
                }

                return coins;
            }
            else
            {
                needCoinLabel.color = Color.white;
                return 0;
            }
        }

        private void AddMoveEventHandler()
        {
            Common.SceneController.GetInstance().onMoveInStart += OnViewMoveInStart;
        }

        private void RemoveMoveEventHandler()
        {
            Common.SceneController.GetInstance().onMoveInStart -= OnViewMoveInStart;
        }

        /// <summary>
        /// Ignores moves of other objects. On the first move-in the list has just been built, so
        /// only later returns trigger a full re-sort and rebind.
        /// </summary>
        private void OnViewMoveInStart(GameObject go)
        {
            if (go != gameObject)
            {
                return;
            }
            Common.SceneController.GetInstance().SetMainBackgroundImageType(Common.MainBackGroundImageType.CommonBgWithShadow, false);

            //如果是第一次启动的话 就不做刷新
            if (isFirstLaunch)
            {
                isFirstLaunch = false;
            }
            else
            {
                SortEquipmentCallback(sortType, true);
            }
        }

        private void OnDestroy()
        {
            // The handler is removed only while the shared SceneController still exists.
            if (Common.SceneController.sharedInstance == null)
                return;
            RemoveMoveEventHandler();
        }

        /// <summary>
        /// Toggles a pick. Deselecting from 10 to 9 unlocks the other items, a click on an unpicked
        /// item while at 10 changes nothing, and the totals are refreshed in every case.
        /// </summary>
        public override void OnItemClickCallback(ListItem item)
        {
            if (ItemIsSelected(item))
            {
                unitSelectedIds.Remove(item.itemObject.id);
                unitSelectedList.Remove(item);
                item.isSelected = false;

                if (unitSelectedList.Count == Select_Unit_Total_Count - 1)
                {
                    SetAllItemsEnabled(true);
                }
            }
            else if (unitSelectedList.Count < Select_Unit_Total_Count)
            {
                unitSelectedIds.Add((int)item.itemObject.id);
                unitSelectedList.Add(item);
                item.isSelected = true;

                if (unitSelectedList.Count == Select_Unit_Total_Count)
                {
                    SetAllItemsEnabled(false);
                }
            }

            RefreshFootPanel();
        }

        /// <summary>
        /// Opens the detail popup on the pressed character, with every character from
        /// tempCharacterList in the current sort order as its browse list.
        /// </summary>
        public void OnItemPressCallback(ListItem item)
        {
            GameObject popupPrefab = Instantiate(Resources.Load("prefab/UnitDetail")) as GameObject;
            popupPrefab.name = "UnitDetail";
            UnitDetail unitDetail = popupPrefab.GetComponent<UnitDetail>();
            unitDetail.isSell = true;
            unitDetail.isSort = true;
            unitDetail.excludeHero = true;

            unitDetail.roleList.Clear();

            foreach (BEPlayerCharacterInfo characterInfo2 in tempCharacterList)
            {
                unitDetail.roleList.Add(characterInfo2);
            }

            unitDetail.SetCharacter(item.itemObject as BEPlayerCharacterInfo, false);

            Common.SceneController.GetInstance().PushPrefabWithName(popupPrefab, LanguageJP.UnitDetail_Tile, false);
        }

        /// <summary>
        /// True clears the taken look from items that are unpicked, not in a party and not
        /// favorites. False gives the taken look to unpicked, non-party items with the icon hidden.
        /// allowClick is not changed, and it is the cap check in OnItemClickCallback that blocks
        /// new picks.
        /// </summary>
        private void SetAllItemsEnabled(bool enabled)
        {
            if (enabled)
            {
                foreach (ListItem item in itemList)
                {
                    BEPlayerCharacterInfo characterInfo = (item.itemObject) as BEPlayerCharacterInfo;

                    //只要在 队伍 或者 收藏夹的 都不能选择
                    if (!unitSelectedList.Contains(item) && !characterInfo.isAlreadyInParty() && !characterInfo.is_favorite)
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
                    BEPlayerCharacterInfo characterInfo = (item.itemObject) as BEPlayerCharacterInfo;

                    if (!unitSelectedList.Contains(item) && !characterInfo.isAlreadyInParty())
                    {
                        item.isSelected = true;
                        item.selectedIcon.gameObject.SetActive(false);
                    }
                }
            }
        }

        /// <summary>
        /// Compares by reference, so the same character shown by another item is not a match.
        /// </summary>
        private bool ItemIsSelected(ListItem item)
        {
            bool result = false;
            for (int i = 0; i < unitSelectedList.Count; i++)
            {
                if (unitSelectedList[i] == item)
                {
                    result = true;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Matches by character id and, on a match, moves that entry to the end of both lists with
        /// this item replacing the old one. For example, ids [5,8] with items [A,B], checked with
        /// item C showing id 5, become [8,5] and [B,C].
        /// </summary>
        private bool ItemHasBeenSelected(ListItem item)
        {
            bool result = false;
            for (int i = 0; i < unitSelectedIds.Count; i++)
            {
                int id = unitSelectedIds[i];
                ListItem selItem = unitSelectedList[i];
                if (id == item.itemObject.id)
                {
                    unitSelectedList.Remove(selItem);
                    unitSelectedList.Add(item);
                    unitSelectedIds.Remove(id);
                    unitSelectedIds.Add(id);
                    result = true;
                    break;
                }
            }
            return result;
        }

        protected override void OnBtnCancelClicked(GameObject button)
        {
            // Walks backward so that removing entries does not shift ones not yet visited.
            for (int i = unitSelectedList.Count - 1; i >= 0; i--)
            {
                ListItem item = unitSelectedList[i];
                if (item != null)
                {
                    item.isSelected = false;
                    unitSelectedList.Remove(item);
                    unitSelectedIds.Remove(item.itemObject.id);
                }
            }
            SetAllItemsEnabled(true);
            RefreshFootPanel();
        }

        /// <summary>
        /// Pops one prefab and replaces the material entries in PlayerSceneData with the current
        /// picks (false marks them as non-base). It then clears the local lists and refreshes a
        /// UnitEnhance component if the popped object has one.
        /// </summary>
        protected override void OnBtnDecideClicked(GameObject button)
        {
            GameObject unitEnhanceObj = Common.SceneController.GetInstance().PopPrefab(1);
            PlayerSceneData.GetInstance().ClearUnitMaterial();

            for (int i = 0; i < unitSelectedList.Count; i++)
            {
                ListItem item = unitSelectedList[i];
                if (item != null)
                {
                    PlayerSceneData.GetInstance().InsertUnitDataState((item.itemObject as BEPlayerCharacterInfo).id, false);
                }
            }
            unitSelectedList.Clear();
            unitSelectedIds.Clear();

            if (unitEnhanceObj != null)
            {
                UnitEnhance ms = unitEnhanceObj.GetComponent<UnitEnhance>();
                if (ms != null)
                {
                    ms.Refresh();
                }
            }
        }

    }
}
