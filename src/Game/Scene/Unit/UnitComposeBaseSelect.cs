/*
 * Shows the list of owned characters from which the player picks a base unit for composition.
 * Awake reads the last character-check time and overwrites it with the current server time; the
 * old value marks newer characters as "new". InitializeList builds the grid with the player
 * character first, followed by the sorted NPC characters, leaving out cost 999. A character at its
 * maximum weapon category level is shown as selected and gets no click handler. Tapping any other
 * character opens UnitCompose, and a long press opens UnitDetail with the listed NPCs. When the
 * view comes back into view, RefreshList and SortEquipmentCallback update the existing items in
 * place, relying on the item order that InitializeList built.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Game.Language;
using Game.BusinessEntities;
using Game.GlobalData;
using Game.Scene;
using Game.Scene.Common;
using Game.Scene.Equipment;
using Game.Scene.Tutorial;

namespace Game.Scene.Unit
{
    public class UnitComposeBaseSelect : UnitList
    {
        public int selectedBaseId;
        /// <summary>
        /// Holds the previous check time. Zero turns off every "new" flag.
        /// </summary>
        private int lastCheckTime;//最後のチェックした時間
        /// <summary>
        /// Holds the NPC characters in display order, without the cost 999 ones. itemList index is
        /// this index plus one, because the player item comes first.
        /// </summary>
        List<BEPlayerCharacterInfo> tempCharacterList = new List<BEPlayerCharacterInfo>();
        public void Awake()
        {
            //最後のチェックキャラ時間updateを行う
            int servertime = PlayerData.GetCurrentSeverTime();
            // The old value has to be read before it is overwritten. In the other order, every
            // character would be compared against the current time and none would show as new.
            this.lastCheckTime = Setting.getSetting(SettingType.CharacterCheck);
            Setting.UpdateSetting(SettingType.CharacterCheck, servertime);
        }
        public override void Start()
        {
            FootPanelShow(false, true);
            SetFilterButtonState(Equipment.BaseList.FilterButtonState.ShowNone);
            AddMoveEventHandler();
        }

        public override IEnumerator InitializeList()
        {
            // ロード開始を通知
            SceneController.GetInstance().ShowCommunicationAnimation(true);
            // Restores the sort type that SortEquipmentCallback saved.
            if (PlayerPrefs.HasKey("UnitComposeBaseSelect_key"))
            {
                this.SortType = (SortType)PlayerPrefs.GetInt("UnitComposeBaseSelect_key");
            }
            if (rendering == true) { yield return true; }
            tempCharacterList.Clear();
            rendering = true;
            int ifor = 0;
            // Items and the grid's child list are cleared before rebuilding. MChildren is
            // reassigned once all items exist.
            ClearAllItems();
            grid.GetComponent<GALDETRAGrid>().MChildren = null;
            //player character
            BEPlayerCharacterInfo playerCharacter = BEPlayerInfoManager.GetPlayerCharacterInfo();
            // The player character's item always sits at itemList[0]. SortEquipmentCallback
            // depends on that.
            if (playerCharacter != null)
            {
                //キャラアイコンの初期化---ステータスようアイテムは必ず最上段に一つ表示します
                GameObject item = (GameObject)Instantiate(Resources.Load("prefab/ListItem"));
                item.name = "playerCharacter";
                item.transform.parent = grid.transform;
                item.transform.localScale = new Vector3(1, 1, 1);
                item.transform.localPosition = new Vector3(0, 0, 0);
                ListItem itemScript = item.GetComponent<ListItem>();
                itemScript.SetCurrentPartyCharacters(sz);
                itemScript.SetItemData(playerCharacter, ItemType.Character, sortType);
                itemScript.allowClick = true;
                // Only characters below their maximum level can be chosen. Maxed characters are
                // shown as selected, with the selection icon hidden and no click handler.
                if (playerCharacter.weaponCategoryLevel < playerCharacter.maxWeaponCategoryLevel)
                {
                    itemScript.isSelected = false;
                    itemScript.itemClickFunc = new ListItem.ItemClickCallback(OnItemClickCallback);
                }
                else
                {
                    itemScript.isSelected = true;
                    itemScript.selectedIcon.gameObject.SetActive(false);
                }
                itemScript.itemPressFunc = OnItemPressCallback;
                itemList.Add(itemScript);
                ifor++;
            }

            //NPC character
            List<BEPlayerCharacterInfo> playerNpcCharacters = BEPlayerInfoManager.GetCharactersList();
            if (playerNpcCharacters != null && playerNpcCharacters.Count > 0)
            {
                playerNpcCharacters = SortUnitList.SortUnitListOf(playerNpcCharacters, sortType);
                for (int i = 0; i < playerNpcCharacters.Count; i++)
                {
                    BEPlayerCharacterInfo playerNpcCharacter = playerNpcCharacters[i];
                    // Cost 999 characters get no item and are not added to tempCharacterList.
                    if (playerNpcCharacter.cost == 999)
                        continue;

                    tempCharacterList.Add(playerNpcCharacter);

                    GameObject item = (GameObject)Instantiate(Resources.Load("prefab/ListItem"));
                    item.name = string.Format("playerNpcCharacter_{0}", i);
                    item.transform.parent = grid.transform;
                    item.transform.localScale = new Vector3(1, 1, 1);
                    item.transform.localPosition = new Vector3(640, 0, 0);
                    ListItem itemScript = item.GetComponent<ListItem>();
                    itemScript.SetCurrentPartyCharacters(sz);
                    itemScript.SetItemData(playerNpcCharacter, ItemType.Character, sortType);
                    itemScript.allowClick = true;
                    if (playerNpcCharacter.weaponCategoryLevel < playerNpcCharacter.maxWeaponCategoryLevel)
                    {
                        itemScript.isSelected = false;
                        itemScript.itemClickFunc = new ListItem.ItemClickCallback(OnItemClickCallback);
                    }
                    else
                    {
                        itemScript.isSelected = true;
                        itemScript.selectedIcon.gameObject.SetActive(false);
                    }
                    //new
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
                    ifor++;
                    // ifor counts the items created, including the player item, and the coroutine
                    // yields a frame each time it reaches 30. With the player present, the first
                    // pause comes after 29 NPC items and then after every 30 more.
                    if (ifor > 29)
                    {
                        ifor = 0;
                        yield return 1;
                    }
                }
            }

            //所持数の表示更新
            if (itemList.Count > BEInventoryManager.GetNPCCharacterInventoryCount()._total_amount)
            {
                lblOwnNum.color = Color.white;
                lblOwnNum.text = string.Format("[e60012]{0}[-][1a8395]/{1}[-]", itemList.Count, BEInventoryManager.GetNPCCharacterInventoryCount()._total_amount);
            }
            else
            {
                lblOwnNum.color = new Color(0.101960786f, 0.5137255f, 0.58431375f);
                lblOwnNum.text = string.Format("{0}/{1}", itemList.Count, BEInventoryManager.GetNPCCharacterInventoryCount()._total_amount);

            }

            grid.repositionNow = true;
            //refresh the child item list
            List<GameObject> mChildren = new List<GameObject>();
            for (int i = 0; i < itemList.Count; i++)
            {
                mChildren.Add(itemList[i].gameObject);
            }
            grid.GetComponent<GALDETRAGrid>().MChildren = mChildren;
            rendering = false;
            SceneController.GetInstance().ShowCommunicationAnimation(false);
        }

        /// <summary>
        /// Another screen sets playerChangedItemId to a character id, and -1 means nothing changed.
        /// The matching item gets fresh data, and the id is reset to -1. If that character is the
        /// chosen base and is now at maximum level, the skill-max popup opens.
        /// </summary>
        public void RefreshList()
        {
            if (PlayerSceneData.GetInstance().playerChangedItemId != -1)
            {
                ListItem item = null;
                for (int i = 0; i < itemList.Count; i++)
                {
                    ListItem temp = itemList[i];
                    if (temp.itemObject.id == PlayerSceneData.GetInstance().playerChangedItemId)
                    {
                        BEPlayerCharacterInfo character = BEPlayerCharacterInfo.CharacterInfoFromID(PlayerSceneData.GetInstance().playerChangedItemId,
                            ((BEPlayerCharacterInfo)temp.itemObject).isNPC);
                        temp.SetItemData(character, ItemType.Character, sortType);
                        // In this branch the item only becomes unselected; its click handler stays
                        // as it was.
                        if (character.weaponCategoryLevel < character.maxWeaponCategoryLevel)
                        {
                            temp.isSelected = false;
                        }
                        else
                        {
                            //カテゴリレベルが満タンのキャラの場合、スキルレベルマックス画面を開く
                            if (temp.itemObject.id == selectedBaseId)
                            {
                                item = temp;
                            }
                            temp.isSelected = true;
                            temp.itemClickFunc = null;
                            temp.selectedIcon.gameObject.SetActive(false);
                        }
                        PlayerSceneData.GetInstance().playerChangedItemId = -1;
                    }
                }
                if (item != null)
                {
                    UnitComposeMaxLvPopUp(item);
                }
            }
        }

        /// <summary>
        /// ボタン状態変更
        /// </summary>
        protected override void SortEquipmentCallback(SortType type, bool needRefresh)
        {
            // Changes the sort type and re-enables the sort button. When needRefresh is true,
            // fresh character data is written into the existing items by position, without
            // recreating them. itemList[0] is taken as the player item, and NPC items start at
            // index 1. So itemList must already hold one item per shown character, in the layout
            // InitializeList built.
            this.SortType = type;
            //ボタン状態変更
            btnSort.GetComponent<BoxCollider>().enabled = true;
            //ソート操作したら、リスト表示側を更新する(SortTypeを基に)
            if (!needRefresh)
            {
                return;
            }
            //player character
            tempCharacterList.Clear();
            BEPlayerCharacterInfo playerCharacter = BEPlayerInfoManager.GetPlayerCharacterInfo();
            ListItem item = itemList[0];
            item.SetItemData(playerCharacter, ItemType.Character, sortType);
            if (playerCharacter.weaponCategoryLevel < playerCharacter.maxWeaponCategoryLevel)
            {
                item.isSelected = false;
                item.itemClickFunc = new ListItem.ItemClickCallback(OnItemClickCallback);
            }
            else
            {
                item.itemClickFunc = null;
                item.isSelected = true;
                item.selectedIcon.gameObject.SetActive(false);
            }


            //NPC character
            List<BEPlayerCharacterInfo> playerNpcCharacters = BEPlayerInfoManager.GetCharactersList();
            if (playerNpcCharacters != null && playerNpcCharacters.Count > 0)
            {
                playerNpcCharacters = SortUnitList.SortUnitListOf(playerNpcCharacters, sortType);
                // The chosen sort type is saved only here, and only when NPC characters exist.
                // InitializeList reads it back on its next run.
                PlayerPrefs.SetInt("UnitComposeBaseSelect_key", (int)sortType);
                int j = 1;
                for (int i = 0; i < playerNpcCharacters.Count; i++)
                {
                    BEPlayerCharacterInfo playerNpcCharacter = playerNpcCharacters[i];
                    if (playerNpcCharacter.cost == 999)
                        continue;
                    tempCharacterList.Add(playerNpcCharacter);
                    ListItem itemScript = itemList[j];
                    j++;
                    itemScript.SetItemData(playerNpcCharacter, ItemType.Character, sortType);
                    if (playerNpcCharacter.weaponCategoryLevel < playerNpcCharacter.maxWeaponCategoryLevel)
                    {
                        itemScript.isSelected = false;
                        itemScript.itemClickFunc = new ListItem.ItemClickCallback(OnItemClickCallback);
                    }
                    else
                    {
                        itemScript.itemClickFunc = null;
                        itemScript.isSelected = true;
                        itemScript.selectedIcon.gameObject.SetActive(false);
                    }
                    //new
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
        /// ムーブを監視
        /// </summary>
        private void AddMoveEventHandler()
        {
            // Subscribed in Start and removed in OnDestroy.
            SceneController.GetInstance().onMoveInStart += OnViewMoveInStart;
            SceneController.GetInstance().onMoveInComplete += OnViewMoveInComplete;
        }
        private void RemoveMoveEventHandler()
        {
            SceneController.GetInstance().onMoveInStart -= OnViewMoveInStart;
            SceneController.GetInstance().onMoveInComplete -= OnViewMoveInComplete;
        }

        private void OnViewMoveInComplete(GameObject go)
        {
            // Move events fire for every view, so only this view's own events are handled.
            if (go != this.gameObject)
            {
                return;
            }
            TutorialController.TutorialSecond(TutorialSecondPageType.UnitComposeBase);
        }

        private void OnViewMoveInStart(GameObject go)
        {
            if (go != this.gameObject)
            {
                return;
            }
            // The first move-in follows InitializeList, which just built the list, so it is
            // skipped. Later move-ins update a changed character and re-sort, which picks up
            // changes made on other screens.
            if (isFirstLaunch)
            {
                isFirstLaunch = false;
            }
            else
            {
                RefreshList();
                SortEquipmentCallback(sortType, true);
            }
            SceneController.GetInstance().SetMainBackgroundImageType(MainBackGroundImageType.CommonBgWithShadow, false, 0);
        }

        /// <summary>
        /// シーン切り替えでガベージコレクションしないように
        /// </summary>
        private void OnDestroy()
        {
            // With no controller left, there is nothing to unsubscribe from.
            if (SceneController.sharedInstance == null)
                return;
            RemoveMoveEventHandler();
        }

        private void UnitComposeMaxLvPopUp(ListItem item)
        {
            GameObject obj = (GameObject)Instantiate(Resources.Load("prefab/EnhanceSkillMaxPopUp"));
            obj.GetComponent<UnitEnhanceSkillMaxPopUp>().setValue(((BEPlayerCharacterInfo)item.itemObject));
            SceneController.GetInstance().PushInWindowPopup(obj, Vector3.zero, Vector3.one);
        }


        public override void OnItemClickCallback(ListItem item)
        {
            // Keeps the chosen id so RefreshList can open the skill-max popup if this base reaches
            // its maximum level.
            selectedBaseId = item.itemObject.id;
            GameObject obj = (GameObject)Instantiate(Resources.Load("prefab/UnitCompose"));
            obj.name = "unitCompose";
            UnitCompose unitCompose = obj.GetComponent<UnitCompose>();
            unitCompose.SetBaseUnit((BEPlayerCharacterInfo)item.itemObject);
            SceneController.GetInstance().PushPrefabWithName(obj, LanguageJP.UnitCompose_Title, false);
        }

        public void OnItemPressCallback(ListItem item)
        {
            GameObject obj = (GameObject)Instantiate(Resources.Load("prefab/UnitDetail"));
            obj.name = "UnitDetail";
            UnitDetail unitDetail = obj.GetComponent<UnitDetail>();
            unitDetail.isSort = true;
            // roleList gets only the listed NPC characters, in display order. The player character
            // is not added to it.
            unitDetail.roleList.Clear();
            foreach (var player in tempCharacterList)
            {
                unitDetail.roleList.Add(player);
            }
            unitDetail.SetCharacter((BEPlayerCharacterInfo)item.itemObject, false);
            SceneController.GetInstance().PushPrefabWithName(obj, LanguageJP.UnitDetail_Tile, false);
        }
    }
}
