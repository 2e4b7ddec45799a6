/*
 * Lets the user pick one character for a party slot from a list showing the player character first
 * and then the owned characters in the chosen sort order. The InitializeList coroutine creates one
 * list item per character; SortEquipmentCallback later refills those same items in place, so
 * itemList[0] stays the player character and itemList[i + 1] holds the i-th sorted character. Each
 * item is marked as in the party, over the cost budget or selectable, using
 * currentPartyCharacters, currentCharacter and maxCost, which must be set before the list is
 * built. A click hands the character id (or -1 from the delete cell) to PartyCompile and pops this
 * view; a long press opens UnitDetail.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Game.Language;
using Game.GlobalData;
using Game.Scene.Common;
using System.Security.Cryptography;
using Game.BusinessEntities;
using Game.Scene.Equipment;

namespace Game.Scene.Unit
{
    public class UnitSelectList : UnitList
    {
        /// <summary>
        /// When true, InitializeList adds one delete cell to the grid, created only while
        /// deleteCell is still null. Clicking it reports -1 to PartyCompile.
        /// </summary>
        [HideInInspector]
        public bool showDeleteCell = false;
        /// <summary>
        /// Total cost budget for the party that CanAddIntoParty checks against.
        /// </summary>
        [HideInInspector]
        public int maxCost = 0;
        /// <summary>
        /// Character in the slot being edited. Its cost is given back to the budget in
        /// CanAddIntoParty. When it is null, the entry at the party leader position is shown
        /// selected and cannot be clicked instead.
        /// </summary>
        [HideInInspector]
        public BEPlayerCharacterInfo currentCharacter = null;
        /// <summary>
        /// Party members whose costs are summed in CanAddIntoParty. Each character's party position
        /// is also looked up here, with -1 as the id for the player character. Must not be null
        /// once the list is built.
        /// </summary>
        [HideInInspector]
        public List<BEPlayerCharacterInfo> currentPartyCharacters;
        /// <summary>
        /// Must carry a PartyCompile component, because both click handlers call SetSelectedUnit on
        /// it.
        /// </summary>
        [HideInInspector]
        public GameObject partyCompile;
        /// <summary>
        /// Called from ViewWillDisappear for every return type except the header back button.
        /// </summary>
        [HideInInspector]
        public  SelectListViewWillDisappear SelectListWillDisapper = null;

        public delegate void SelectListViewWillDisappear(CommonReturnType type);

        /// <summary>
        /// Server time saved by the previous Awake. Characters created after it get the new mark; a
        /// value of 0 turns the mark off.
        /// </summary>
        private  int lastCheckTime = 0;
        private GameObject deleteCell;
        /// <summary>
        /// NPC characters in their shown sort order, handed to UnitDetail on a long press.
        /// </summary>
        private List<BEPlayerCharacterInfo> tempCharacterList = new List<BEPlayerCharacterInfo>();

        public void Awake()
        {
            // The old check time has to be read before it is overwritten with the current time, or
            // no character would count as new.
            int currentTime = PlayerData.GetCurrentSeverTime();
            lastCheckTime = Setting.getSetting(SettingType.CharacterCheck);
            Setting.UpdateSetting(SettingType.CharacterCheck, currentTime);
        }

        public override void Start()
        {
            FootPanelShow(false, true);
            SetFilterButtonState(Equipment.BaseList.FilterButtonState.ShowNone);

            SceneController.GetInstance().SetHeaderText(LanguageJP.UnitSelect_Tile);

            // Subscribes to scene move events. RemoveMoveEventHandler undoes this in OnDestroy.
            AddMoveEventHandler();
        }
        
        public override IEnumerator InitializeList()
        {
            SceneController.GetInstance().ShowCommunicationAnimation(true);
            // Restores the sort type that SortEquipmentCallback saved under the same key.
            if (PlayerPrefs.HasKey("UnitSelectList_key")) {
                this.SortType = (SortType)PlayerPrefs.GetInt ("UnitSelectList_key");
            }

            if (rendering)
            {
                yield return true;
            }

            rendering = true;

            int index = 0;
            ClearAllItems();
            // Clears the grid's child list during the rebuild. It is set again from itemList at
            // the end.
            grid.gameObject.GetComponent<GALDETRAGrid> ().MChildren = null;

            if( showDeleteCell && this.deleteCell == null )
            {
                deleteCell = (GameObject)Instantiate(Resources.Load("prefab/ListDeleteCell"));
                deleteCell.name = "deleteCell";
                deleteCell.transform.parent = grid.transform;
                deleteCell.transform.localScale = new Vector3(1f, 1f, 1f);
                deleteCell.transform.localPosition = new Vector3(0f, 0f, 0f);
                UIEventListener.Get(deleteCell).onClick = OnDeleteCellClicked;
            }

            BEPlayerCharacterInfo playerCharacter = BEPlayerInfoManager.GetPlayerCharacterInfo();
            if (playerCharacter != null)
            {
                GameObject item = (GameObject)Instantiate(Resources.Load("prefab/ListItem"));
                item.name = "playerCharacter";
                item.transform.parent = grid.transform;
                item.transform.localScale = new Vector3(1f, 1f, 1f);
                item.transform.localPosition = new Vector3(0f, 0f, 0f);

                ListItem itemScript = item.GetComponent<ListItem>();
                itemScript.SetItemData(playerCharacter, ItemType.Character, sortType);
                // The player character is looked up in the party with id -1; any result other than
                // -1 means it is in the party.
                if (BEPlayerInfoManager.CharaterPartyPostionInPartyList(currentPartyCharacters, -1) != -1) {
                    itemScript.partyIcon.gameObject.SetActive(true);
                    itemScript.partyIcon.spriteName = "partyText_current";
                    // With no character being replaced, the party leader is the slot being edited,
                    // so that entry is marked selected and cannot be clicked.
                    if (this.currentCharacter == null && BEPlayerInfoManager.CharaterPartyPostionInPartyList(currentPartyCharacters, -1) == BEPlayerCharacterInfo.partyLeaderPosition) {
                        itemScript.isSelected = true;
                        itemScript.selectedIcon.gameObject.SetActive( false );
                        itemScript.allowClick = false;
                    } else if (this.currentCharacter != null && this.currentCharacter.id == playerCharacter.id) {
                        itemScript.isSelected = true;
                        itemScript.selectedIcon.gameObject.SetActive( false );
                        itemScript.allowClick = false;
                    } else {
                        itemScript.isSelected = false;
                        itemScript.allowClick = true;
                        itemScript.itemClickFunc = OnItemClickCallback;
                    }
                }
                else if (!this.CanAddIntoParty(playerCharacter))
                {
                    itemScript.isCostOver = true;
                    itemScript.allowClick = false;
                    itemScript.partyIcon.gameObject.SetActive(false);
                }
                else
                {
                    itemScript.isSelected = false;
                    itemScript.allowClick = true;
                    itemScript.partyIcon.gameObject.SetActive(false);
                    itemScript.itemClickFunc = OnItemClickCallback;
                }

                // Long press works for every item, including selected and cost-over ones.
                itemScript.itemPressFunc = OnItemPressCallback;
                this.itemList.Add(itemScript);

                index++;
            }

            List<BEPlayerCharacterInfo> playerNpcCharacters = BEPlayerInfoManager.GetCharactersList();
            if (playerNpcCharacters != null && playerNpcCharacters.Count > 0)
            {
                for (int j = 0; j < playerNpcCharacters.Count; j++)
                {
                    BEPlayerCharacterInfo playerNpcCharacter = playerNpcCharacters[j];
                    // Party position is written onto each character before sorting, so the loop
                    // below can read it from the sorted list.
                    playerNpcCharacter.partyPosition = BEPlayerInfoManager.CharaterPartyPostionInPartyList(this.currentPartyCharacters, playerNpcCharacter.id);
                }

                playerNpcCharacters = SortUnitList.SortUnitListOf(playerNpcCharacters, sortType);
                
                for (int i = 0; i < playerNpcCharacters.Count; i++)
                {
                    BEPlayerCharacterInfo playerNpcCharacter = playerNpcCharacters[i];
					tempCharacterList.Add(playerNpcCharacter);

                    GameObject item = (GameObject)Instantiate(Resources.Load("prefab/ListItem"));
                    item.name = string.Format("playerNpcCharacter_{0}", i);
                    item.transform.parent = grid.transform;
                    item.transform.localScale = new Vector3(1f, 1f, 1f);
                    item.transform.localPosition = new Vector3(640, 0f, 0f);
                    
                    ListItem itemScript = item.GetComponent<ListItem>();
                    itemScript.SetItemData(playerNpcCharacter, ItemType.Character, sortType);
                    // Example: with lastCheckTime 1000, a character whose createdTime is 1200 is
                    // marked new and one with 900 is not.
                    if (lastCheckTime > 0 && playerNpcCharacter.createdTime > lastCheckTime)
                    {
                        itemScript.isNew = true;
                    }
                    else
                    {
                        itemScript.isNew = false;
                    }
					if (playerNpcCharacter.partyPosition != -1) {
						itemScript.partyIcon.gameObject.SetActive(true);
                        itemScript.partyIcon.spriteName = "partyText_current";
                        if (this.currentCharacter == null && playerNpcCharacter.partyPosition == BEPlayerCharacterInfo.partyLeaderPosition) {
                            itemScript.isSelected = true;
                            itemScript.selectedIcon.gameObject.SetActive( false );
                            itemScript.allowClick = false;
                        } else if (this.currentCharacter != null && this.currentCharacter.id == playerNpcCharacter.id) {
                            itemScript.isSelected = true;
                            itemScript.selectedIcon.gameObject.SetActive( false );
                            itemScript.allowClick = false;
                        } else {
                            itemScript.isSelected = false;
                            itemScript.allowClick = true;
                            itemScript.itemClickFunc = OnItemClickCallback;
                        }
					}
                    else if (!this.CanAddIntoParty(playerNpcCharacter))
                    {
                        itemScript.isCostOver = true;
                        itemScript.allowClick = false;
                        itemScript.partyIcon.gameObject.SetActive(false);
                    }
                    else
                    {
                        itemScript.isSelected = false;
                        itemScript.allowClick = true;
                        itemScript.partyIcon.gameObject.SetActive(false);
                        itemScript.itemClickFunc = OnItemClickCallback;
                    }

                    itemScript.itemPressFunc = OnItemPressCallback;
                    this.itemList.Add(itemScript);

                    index++;

                    // Hands control back to Unity once 30 items have been created. The player item
                    // counts toward the first batch, so the first pause comes after 29 NPC items
                    // and then after every 30.
                    if (index > 29)
                    {
                        index = 0;
                        yield return 1;
                    }
                }
            }

            // The count includes the player character item but not the delete cell. Example: 51
            // items against a total of 50 shows 51 in red and "/50" in the same teal that the else
            // branch uses.
            if (this.itemList.Count > BEInventoryManager.GetNPCCharacterInventoryCount()._total_amount)
            {
                lblOwnNum.color = Color.white;
                lblOwnNum.text = string.Format("[e60012]{0}[-][1a8395]/{1}[-]", this.itemList.Count, BEInventoryManager.GetNPCCharacterInventoryCount()._total_amount);
            }
            else
            {
                lblOwnNum.color = new Color(0x1a/255f, 0x83/255f, 0x95/255f);
                lblOwnNum.text = string.Format("{0}/{1}", this.itemList.Count, BEInventoryManager.GetNPCCharacterInventoryCount()._total_amount);
            }

            // Repositions the grid and gives it the item objects in display order, leaving out the
            // delete cell.
            grid.repositionNow = true;
			List<GameObject> mChildren = new List<GameObject> ();
			for (int i = 0; i < itemList.Count; i++) {
				mChildren.Add (itemList[i].gameObject);
			}
			grid.gameObject.GetComponent<GALDETRAGrid> ().MChildren = mChildren;
			rendering = false;
			SceneController.GetInstance ().ShowCommunicationAnimation (false);
		}

        /// <summary>
        /// Refills the existing items instead of creating new ones. It assumes itemList already has
        /// the player item first and one item per NPC. Every branch sets isCostOver, isSelected and
        /// itemClickFunc explicitly, because a reused item still holds its previous state.
        /// </summary>
        protected override void SortEquipmentCallback(SortType type, bool needRefresh)
        {
            this.SortType = type;

            // The sort button is re-enabled even when no refresh is asked for.
            btnSort.GetComponent<BoxCollider>().enabled = true;

            if (!needRefresh)
            {
                return;
            }

            tempCharacterList.Clear();

            BEPlayerCharacterInfo playerCharacter = BEPlayerInfoManager.GetPlayerCharacterInfo();
            // Slot 0 is the player character item created first by InitializeList.
            ListItem item = itemList[0];
            item.GetComponent<ListItem>().SetItemData(playerCharacter, ItemType.Character, sortType);
            if (BEPlayerInfoManager.CharaterPartyPostionInPartyList(currentPartyCharacters, -1) != -1) {
                item.isCostOver = false;
                item.partyIcon.gameObject.SetActive(true);
                item.partyIcon.spriteName = "partyText_current";
                if (this.currentCharacter == null && BEPlayerInfoManager.CharaterPartyPostionInPartyList(currentPartyCharacters, -1) == BEPlayerCharacterInfo.partyLeaderPosition) {
                    item.isSelected = true;
                    item.selectedIcon.gameObject.SetActive( false );
                    item.allowClick = false;
                    item.itemClickFunc = null;
                } else if (this.currentCharacter != null && this.currentCharacter.id == playerCharacter.id) {
                    item.isSelected = true;
                    item.selectedIcon.gameObject.SetActive( false );
                    item.allowClick = false;
                    item.itemClickFunc = null;
                } else {
                    item.isSelected = false;
                    item.allowClick = true;
                    item.itemClickFunc = OnItemClickCallback;
                }
            }
            else if (!this.CanAddIntoParty(playerCharacter))
            {
                item.isSelected = false;
                item.isCostOver = true;
                item.allowClick = false;
                item.partyIcon.gameObject.SetActive(false);
                item.itemClickFunc = null;
            }
            else
            {
                item.isCostOver = false;
                item.isSelected = false;
                item.allowClick = true;
                item.partyIcon.gameObject.SetActive(false);
                item.itemClickFunc = OnItemClickCallback;
            }

            List<BEPlayerCharacterInfo> playerNpcCharacters = BEPlayerInfoManager.GetCharactersList();
            for (int j = 0; j < playerNpcCharacters.Count; j++)
            {
                BEPlayerCharacterInfo playerNpcCharacter = playerNpcCharacters[j];
                playerNpcCharacter.partyPosition = BEPlayerInfoManager.CharaterPartyPostionInPartyList(this.currentPartyCharacters, playerNpcCharacter.id);
            }

            playerNpcCharacters = SortUnitList.SortUnitListOf(playerNpcCharacters, sortType);
            if (playerNpcCharacters != null && playerNpcCharacters.Count > 0)
            {
                playerNpcCharacters = SortUnitList.SortUnitListOf(playerNpcCharacters, sortType);
                // The sort type is saved only when there are NPC characters to list.
                PlayerPrefs.SetInt("UnitSelectList_key",(int)sortType);
                for (int i = 0; i < playerNpcCharacters.Count; i++)
                {
                    BEPlayerCharacterInfo playerNpcCharacter = playerNpcCharacters[i];
                    tempCharacterList.Add(playerNpcCharacter);

                    // Offset by one because slot 0 holds the player character.
                    item = itemList[i + 1];
                    item.SetItemData(playerNpcCharacter, ItemType.Character, sortType);
                    if (lastCheckTime > 0 && playerNpcCharacter.createdTime > lastCheckTime)
                    {
                        item.isNew = true;
                    }
                    else
                    {
                        item.isNew = false;
                    }
					if (playerNpcCharacter.partyPosition != -1) {
                        item.isCostOver = false;
                        item.partyIcon.gameObject.SetActive(true);
                        item.partyIcon.spriteName = "partyText_current";
                        if (this.currentCharacter == null && playerNpcCharacter.partyPosition == BEPlayerCharacterInfo.partyLeaderPosition) {
                            item.isSelected = true;
                            item.selectedIcon.gameObject.SetActive( false );
                            item.allowClick = false;
                            item.itemClickFunc = null;
                        } else if (this.currentCharacter != null && this.currentCharacter.id == playerNpcCharacter.id) {
                            item.isSelected = true;
                            item.selectedIcon.gameObject.SetActive( false );
                            item.allowClick = false;
                            item.itemClickFunc = null;
                        } else {
                            item.isSelected = false;
                            item.allowClick = true;
                            item.itemClickFunc = OnItemClickCallback;
                        }
					}
                    else if (!this.CanAddIntoParty(playerNpcCharacter))
                    {
                        item.isSelected = false;
                        item.isCostOver = true;
                        item.allowClick = false;
                        item.partyIcon.gameObject.SetActive(false);
                        item.itemClickFunc = null;
                    }
                    else
                    {
                        item.isCostOver = false;
                        item.isSelected = false;
                        item.allowClick = true;
                        item.partyIcon.gameObject.SetActive(false);
                        item.itemClickFunc = OnItemClickCallback;
                    }
                }
            }
        }

        /// <summary>
        /// Checks whether the character fits the budget left after the current party, giving back
        /// the cost of the character being replaced. Example: maxCost 50, party total 40,
        /// currentCharacter cost 8 gives 50 - 40 + 8 = 18, so a cost-15 character fits; with no
        /// currentCharacter only 10 is left and it does not.
        /// </summary>
        private bool CanAddIntoParty(BEPlayerCharacterInfo character)
        {
            int sum = 0;
            foreach (var maybeByReference in currentPartyCharacters)
            {
                sum += maybeByReference.cost;
            }
            if (currentCharacter != null) {
                return (maxCost - sum) + currentCharacter.cost >= character.cost;
            } else {
                return (maxCost - sum) >= character.cost;
            }
        }
        
        private void AddMoveEventHandler()
        {
            SceneController.GetInstance().onMoveInStart += OnViewMoveInStart;
            SceneController.GetInstance().onMoveOutStart += ViewMoveOutStart;
        }

        /// <summary>
        /// Returns early when no shared scene controller exists. It also removes the view-disappear
        /// subscription added in OnViewMoveInStart.
        /// </summary>
        private void RemoveMoveEventHandler()
        {
            if (SceneController.sharedInstance == null)
            {
                return;
            }
            SceneController.GetInstance().onMoveInStart -= OnViewMoveInStart;
            SceneController.GetInstance().onMoveOutStart -= ViewMoveOutStart;
            SceneController.GetInstance().viewWillDisappearCallback -= ViewWillDisappear;
        }

        /// <summary>
        /// Scene events go out for every view, so only this list's own GameObject is handled. The
        /// disappear callback is dropped before the object is deactivated.
        /// </summary>
        public void ViewMoveOutStart(GameObject go)
        {
            if (go != this.gameObject)
                return;

            SceneController.GetInstance().viewWillDisappearCallback -= ViewWillDisappear;

            gameObject.SetActive(false);
        }

        /// <summary>
        /// The view-disappear callback is added on each move-in and removed on move-out or when it
        /// fires, so it is attached only while this view is shown.
        /// </summary>
        private void OnViewMoveInStart(GameObject go)
        {
            if (go != this.gameObject)
                return;
            SceneController.GetInstance().SetMainBackgroundImageType(MainBackGroundImageType.CommonBgWithShadow, false, 0);
            SceneController.GetInstance().viewWillDisappearCallback += ViewWillDisappear;

            // On the first move-in InitializeList is still building the items, so no refresh is
            // run. On later move-ins the existing items are refilled in place to pick up any
            // changes.
            if (this.isFirstLaunch)
            {
                this.isFirstLaunch = false;
            }
            else
            {
                this.SortEquipmentCallback(sortType, true);
            }
        }

        /// <summary>
        /// Skips cleanup when the shared scene controller no longer exists.
        /// </summary>
        private void OnDestroy()
        {
            if (SceneController.sharedInstance == null)
            {
                return;
            }
            RemoveMoveEventHandler();
        }

        #region ItemButton ClickEvent

        /// <summary>
        /// Plays a sound effect, reports -1 as the selection, then pops one view.
        /// </summary>
        private void OnDeleteCellClicked(GameObject button)
        {            
            CriAtomSourceCreator sec = new CriAtomSourceCreator();
            sec.CreateSE("SE_010001");
			partyCompile.GetComponent<PartyCompile>().SetSelectedUnit(-1);
            SceneController.GetInstance().PopPrefab(1);
        }

        /// <summary>
        /// itemObject is cast to BEPlayerCharacterInfo, and its id is sent to PartyCompile before
        /// this view is popped.
        /// </summary>
        public override void OnItemClickCallback(ListItem item)
        {
            partyCompile.GetComponent<PartyCompile>().SetSelectedUnit((item.itemObject as BEPlayerCharacterInfo).id);
            SceneController.GetInstance().PopPrefab(1);
        }

        /// <summary>
        /// Opens UnitDetail on a copy of the sorted NPC list, so the detail view pages through the
        /// same order as this list.
        /// </summary>
        public void OnItemPressCallback(ListItem item) {
			GameObject unitDetail = (GameObject)Instantiate(Resources.Load("prefab/UnitDetail"));
			unitDetail.name = "UnitDetail";
			UnitDetail script = unitDetail.GetComponent<UnitDetail>();
			script.isSort = true;
			script.roleList.Clear();
			foreach (var ch in tempCharacterList ) {
				script.roleList.Add(ch);
			}
			script.isFromParty = true;
			script.SetCharacter(item.itemObject as BEPlayerCharacterInfo, false);
			SceneController.GetInstance().PushPrefabWithName(unitDetail, LanguageJP.UnitDetail_Tile, false);
		}

        #endregion

        /// <summary>
        /// Unsubscribes first, so each subscription fires at most once. A header back press goes to
        /// the header's return handler and skips SelectListWillDisapper; any other return type is
        /// passed on to it.
        /// </summary>
        public void ViewWillDisappear(CommonReturnType type)
        {
            SceneController.GetInstance().viewWillDisappearCallback -= ViewWillDisappear;
            switch (type)
            {
                case CommonReturnType.ByHeaderBackButton:
                    GameObject header = GameObject.Find("header");
                    header.GetComponent<Header>().OnReturnButtonClicked();
                    return;
            }
            if (SelectListWillDisapper != null) {
                SelectListWillDisapper(type);
            }
        }
    }
}
