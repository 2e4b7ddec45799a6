/*
 * Drives the screen that feeds selected weapon equipment into a base character's weapon category
 * to raise its level. SetBaseUnit builds the base character's item and category display, and
 * Refresh rebuilds the material items and exp and coin totals from the equipment selection held in
 * PlayerSceneData. Material selection and detail views open as pushed prefabs through
 * SceneController. The enhance button opens a confirm popup; on confirm a
 * BELWeaponCategoryEnhanceLogic component receives the ids, and UnitComposeCallback updates the
 * player's sword skill and plays the result animation. isLock blocks new material selection after
 * a success until the component is enabled again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Game.BusinessEntities;
using Game.Scene.Common;
using Game.Scene.Equipment;
using Game.Scene.Tutorial;
using Game.GlobalData;
using Game.Api.Model.PlayerSignIn;
using Game.Language;
using Game.MasterEntities;

namespace Game.Scene.Unit
{
    public class UnitCompose : MonoBehaviour
    {
        /// <summary>
        /// Character being enhanced; set by SetBaseUnit and read by the exp, coin and enhance
        /// steps.
        /// </summary>
        private BEPlayerCharacterInfo baseCharacter;
        /// <summary>
        /// ListItem objects created for the material frames; emptied by SetBaseUnit, Refresh and
        /// OnDestroy.
        /// </summary>
        private List<GameObject> materialUnitList;

        public UILabel baseCharacterNameLabel;
        public UISprite categoryIcon;
        public UISprite categoryCircle;
        public UILabel categoryName;
        public UILabel categoryLv;
        public UISlider expBar;
        public UISprite currentExp;
        public UILabel lackExp;
        public UILabel getExp;
        public UILabel needCoin;
        public UISprite enhanceBtn;
        private GameObject baseUnitFrame;
        public GameObject unitFrame1;
        public GameObject unitFrame2;
        public GameObject unitFrame3;
        public GameObject unitFrame4;
        public GameObject unitFrame5;
        public GameObject unitFrame6;
        public GameObject unitFrame7;
        public GameObject unitFrame8;
        public GameObject unitFrame9;
        public GameObject unitFrame10; 
        public GameObject selectIcon;

        /// <summary>
        /// The ten frame objects in order, so each frame's frameIndex matches its position here.
        /// </summary>
        private List<GameObject> unitFrmaes;
        /// <summary>
        /// ListItem components of the current materials, handed to the confirm popup.
        /// </summary>
        private List<ListItem> selectedItems;
        /// <summary>
        /// Equipment sent in the last enhance request, kept so UnitComposeCallback can pass it to
        /// the result animation.
        /// </summary>
        private List<BEEquipment> selectedEquipments;

        private UnitEnhanceType enhanceType = UnitEnhanceType.Compose;
        private List<BEPlayerCharacterInfo> currentPartyCharacters;

        bool isLock;
        /// <summary>
        /// Takes the party at playerInfo.partyIndex from the player's party lists; it is later
        /// handed to the base ListItem.
        /// </summary>
        public UnitCompose()
        {
            BEPlayerInfo playerInfo = BEPlayerInfoManager.GetPlayerInfo(true);
            List<List<BEPlayerCharacterInfo>> partyListForPlayer = BEPlayerInfoManager.GetAllPartyInfoForPlayer(playerInfo,false);
            this.currentPartyCharacters = partyListForPlayer[playerInfo.partyIndex];
        }

        /// <summary>
        /// Frames are indexed before the lists are created; both happen before any SetBaseUnit or
        /// Refresh that depends on them.
        /// </summary>
        void Start()
        {
            SceneController.GetInstance().SetHeaderStyle(HeaderStyle.NormalStyle);
            SceneController.GetInstance().onMoveInStart += OnViewMoveInStart; 
            SceneController.GetInstance().onMoveInComplete += OnViewMoveInComplete;
            InitializeUnitMaterialFrames();
            materialUnitList = new List<GameObject>();
            selectedItems = new List<ListItem>();
            selectedEquipments = new List<BEEquipment>();
        }

        /// <summary>
        /// Reacts only to this screen's own move-in. Page "1180" first resets the tutorial's
        /// equipment selection and rebuilds the materials; both pages then advance the tutorial.
        /// </summary>
        void OnViewMoveInComplete(GameObject go)
        {
            if (go != gameObject) { return; }

            if (SceneController.sharedInstance != null) { SceneController.GetInstance().disableAndroidBack = false; }

            if (TutorialController.getInstance().currentPage == "1180" || TutorialController.getInstance().currentPage == "1211")
            {
                if (TutorialController.getInstance().currentPage == "1180")
                {
                    PlayerSceneData.GetInstance().ClearEquipmentMaterial();
                    PlayerSceneData.GetInstance().InsertEquipmentDataState(TutorialDataLoader.GetUnitCompose().id, false);
                    MyDebug.Log("playerNpcCharacters[0].id" + TutorialDataLoader.GetUnitCompose().id.ToString());
                    Refresh();
                }
                TutorialController.TutorialSecond(TutorialSecondPageType.UnitCompose);
            }
        }

        /// <summary>
        /// Favorite state may have changed in a pushed view, so the icon is re-read each time this
        /// screen moves in.
        /// </summary>
        void OnViewMoveInStart(GameObject go)
        {
            if (go != gameObject) { return; }
            refreshFavorite();
            SceneController.GetInstance().SetMainBackgroundImageType(MainBackGroundImageType.CommonBgWithShadow);
        }

        void refreshFavorite()
        {
            if (baseCharacter != null)
            {
                ListItem lst = baseUnitFrame.GetComponent<ListItem>();
                if (null != lst)
                {
                    lst.favoriteIcon.gameObject.SetActive(baseCharacter.is_favorite);
                }
            }
        }

        /// <summary>
        /// Needs all ten frame fields assigned and each frame carrying a UnitMaterialFrame,
        /// otherwise GetComponent returns null and the assignment throws.
        /// </summary>
        void InitializeUnitMaterialFrames()
        {
            unitFrmaes = new List<GameObject>();
            unitFrmaes.Add(unitFrame1);
            unitFrmaes.Add(unitFrame2);
            unitFrmaes.Add(unitFrame3);
            unitFrmaes.Add(unitFrame4);
            unitFrmaes.Add(unitFrame5);
            unitFrmaes.Add(unitFrame6);
            unitFrmaes.Add(unitFrame7);
            unitFrmaes.Add(unitFrame8);
            unitFrmaes.Add(unitFrame9);
            unitFrmaes.Add(unitFrame10);

            for (int i = 0; i < unitFrmaes.Count; i++)
            {
                GameObject go = unitFrmaes[i];
                go.GetComponent<UnitMaterialFrame>().frameIndex = i;
            }
        }

        /// <summary>
        /// Resets the selection state and rebuilds the screen for a new base character: old
        /// material items and base frame are destroyed, a fresh ListItem is placed at (-216, 197)
        /// and the category display starts with no materials.
        /// </summary>
        public void SetBaseUnit(BEPlayerCharacterInfo baseUnit)
        {
            PlayerSceneData.GetInstance().ClearUnitDataState();
            PlayerSceneData.GetInstance().ClearEquipmentDataState();

            // The null check lets this run even before Start has created the list; entries that
            // are already null are left in it.
            if (materialUnitList != null && materialUnitList.Count > 0)
            {
                for (int i = materialUnitList.Count - 1;i >=0;i--)
                {
                    GameObject go = materialUnitList[i];
                    if (go != null)
                    {
                        Destroy(go);                        
                        materialUnitList.RemoveAt(i);
                    }
                }
            }
            if (baseUnitFrame != null)
            {
                Destroy(baseUnitFrame);
            }

            this.baseCharacter = baseUnit;

            baseUnitFrame = (GameObject)Instantiate(Resources.Load("prefab/ListItem"));
            baseUnitFrame.name = "baseUnitFrame";
            baseUnitFrame.transform.parent = this.gameObject.transform;
            baseUnitFrame.transform.localScale = new Vector3(1f, 1f, 1f);
            baseUnitFrame.transform.localPosition = new Vector3(-216f, 197f, 0f);
            ListItem li = baseUnitFrame.GetComponent<ListItem>();
            li.isSelected = false;
            li.allowClick = true;
            li.itemClickFunc = OnBaseItemClickCallback;
            li.SetCurrentPartyCharacters(this.currentPartyCharacters);
			li.SetItemData(baseCharacter, ItemType.Character, SortType.Default);
            EnhanceButtonEnabled(false);
            this.selectIcon.SetActive(true);

            //Name.
            this.baseCharacterNameLabel.text = baseUnit.getHeadNameAndShortName();

            //Weapon.
            int weaponId = baseUnit.weaponCategoryId;
            if (weaponId > 9)
            {
                categoryIcon.spriteName = string.Format("skill_compose_{0}", weaponId);
            }
            else
            {
                categoryIcon.spriteName = string.Format("skill_compose_0{0}", weaponId);
            }
			// Ring shows level progress; level 5 of max 10 gives 0.5.
			categoryCircle.fillAmount = (float)baseCharacter.weaponCategoryLevel / (float)baseCharacter.maxWeaponCategoryLevel;
			// Fill shows progress within the current level, and lackExp the remainder; exp 300 of
			// 1000 shows 0.3 and "700".
			currentExp.fillAmount = (float)baseCharacter.weaponCategoryExp / (float)baseCharacter.weaponCategoryTotalExp;
            expBar.value = 0f;
            lackExp.text = TextFormatter.CommaSeperatedNumberFromInt(baseCharacter.weaponCategoryTotalExp - baseCharacter.weaponCategoryExp);
            categoryName.text = baseCharacter.weaponCategoryName;
			// The level is shown in a different color once it equals the maximum level.
			if (baseCharacter.weaponCategoryLevel == baseCharacter.maxWeaponCategoryLevel) {
				categoryLv.text = "[eb2c66]Lv." + baseCharacter.weaponCategoryLevel + "[-]";
			} else {
				categoryLv.text = "[ffd800]Lv." + baseCharacter.weaponCategoryLevel + "[-]";
			}
            
            getExp.text = "0";
            // With a null list ComposeNeedCoins returns 0 and disables the enhance button.
            needCoin.text = TextFormatter.CommaSeperatedNumberFromInt(ComposeNeedCoins(null));

            // Registers the base character in the shared selection state with a true flag.
            PlayerSceneData.GetInstance().InsertUnitDataState(baseCharacter.id, true);

        }

        /// <summary>
        /// Opens the material picker and plays a sound effect; ignored while isLock is set after a
        /// successful enhance.
        /// </summary>
        public void UnitMaterialFrameOnClicked(int index)
        {
            if(isLock){return;}
            new CriAtomSourceCreator().CreateSE("SE_010001");
            GameObject go = (GameObject)Instantiate(Resources.Load("prefab/UnitListNew"));
            go.name = "materialSelect";
            UnitComposeMaterialSelect unitLimitBreakMaterialSelect = go.AddComponent<UnitComposeMaterialSelect>();
            unitLimitBreakMaterialSelect.Initialize();
			unitLimitBreakMaterialSelect.ResetSrollViewForUnitSell();
			unitLimitBreakMaterialSelect.StartInitializeList();
            SceneController.GetInstance().PushPrefabWithName(go,LanguageJP.UnitComposeMaterialSelect_Title);
        }

        /// <summary>
        /// Clicking an already placed material opens the same picker, without the sound.
        /// </summary>
        public void OnItemClickCallback(ListItem item)
        {
            if (isLock) { return; }
            GameObject go = (GameObject)Instantiate(Resources.Load("prefab/UnitListNew"));
            go.name = "materialSelect";
            UnitComposeMaterialSelect unitLimitBreakMaterialSelect = go.AddComponent<UnitComposeMaterialSelect>();
            unitLimitBreakMaterialSelect.Initialize();
			unitLimitBreakMaterialSelect.ResetSrollViewForUnitSell();
			unitLimitBreakMaterialSelect.StartInitializeList();
            SceneController.GetInstance().PushPrefabWithName(go,LanguageJP.UnitComposeMaterialSelect_Title);
        }

        /// <summary>
        /// A long press shows the equipment's details, flagged as opened from this screen.
        /// </summary>
        public void OnItemPressCallback(ListItem item)
        {
            GameObject go = (GameObject)Instantiate(Resources.Load("prefab/equipmentDetail"));
            go.name = "equipmentDetail";
            EquipmentDetail eqd = go.GetComponent<EquipmentDetail>();
            eqd.fromUnitCompose = true;
            eqd.SetEquipment(item.itemObject as BEEquipment,null);

            SceneController.GetInstance().PushPrefabWithName(go,LanguageJP.EquipmentDetail_Title);

        }

        /// <summary>
        /// The confirm popup lists the current material items; its button result returns through
        /// OnConfirmCallback.
        /// </summary>
        public void ClickedEnhanceBtn()
        {
            GameObject go = Instantiate(Resources.Load("prefab/composeConfirm")) as GameObject;
            go.name = "composeConfirm";
            go.transform.localPosition = new Vector3(0f, 0f, 0f);
            go.transform.localScale = new Vector3(1f, 1f, 1f);
            ComposeConfirm composeConfirm = go.GetComponent<ComposeConfirm>();
            composeConfirm.enhanceType = UnitEnhanceType.Compose;
            go.GetComponent<ComposeConfirm>().ShowSelecedList(selectedItems);
            go.GetComponent<ComposeConfirm>().clickEvent = OnConfirmCallback;
            SceneController.GetInstance().PushInWindowPopup(go, new Vector3(0f, 0f, 0f), new Vector3(1f, 1f, 1f));
			
        }
        /// <summary>
        /// Closes the popup before anything else, so a cancel only closes it. On confirm, reuses or
        /// adds the logic component and fills it with this character's id and type.
        /// </summary>
        void OnConfirmCallback(PopupButtonType buttonType)
        {
            SceneController.GetInstance().ClosePopup(false);
            if (buttonType == PopupButtonType.ButtonTypeCancel) { return; }
            BELWeaponCategoryEnhanceLogic belWeaponCategoryEnhanceLogic = this.gameObject.GetComponent<BELWeaponCategoryEnhanceLogic>();
            if (belWeaponCategoryEnhanceLogic == null)
            {
                belWeaponCategoryEnhanceLogic = this.gameObject.AddComponent<BELWeaponCategoryEnhanceLogic>();
            }

            belWeaponCategoryEnhanceLogic.functionDel = UnitComposeCallback;
            belWeaponCategoryEnhanceLogic.characterId = baseCharacter.id;
            if (baseCharacter.isNPC)
            {
                belWeaponCategoryEnhanceLogic.characterType = CharacterType.CharacterNPCType;
            }
            else
            {
                belWeaponCategoryEnhanceLogic.characterType = CharacterType.CharacterHeroType;
            }
			// Tutorial error handling is attached only while the unit tutorial is not yet cleared.
			if (!PlayerData.playerSignInResponseData.play_tutorials.unit_clear) {
				belWeaponCategoryEnhanceLogic.errorCallBack = TutorialUnit.ErrorPopupCallBack;
			}
            // Base entries are skipped; only material equipment ids go into the request, and
            // selectedEquipments is rebuilt from the same entries.
            List<SceneEquipmentData> selectedList = PlayerSceneData.GetInstance().GetAllSelectedEquipment();
            List<int> list = new List<int>();
            this.selectedEquipments.Clear();
            for (int i = 0; i < selectedList.Count; i++)
            {
                SceneEquipmentData item = selectedList[i];
                if (!item.baseEquipment)
                {
                    list.Add(item.equipmentId);

                    BEEquipment equipment = BEEquipment.EquipmentFromIdAndType(item.equipmentId, EquipmentType.EquipmentWeapon);
                    this.selectedEquipments.Add(equipment);
                }
            }

            belWeaponCategoryEnhanceLogic.playerWeaponIds = list;
            // launch is assigned only once every input above is in place.
            belWeaponCategoryEnhanceLogic.launch = true;
        }

        /// <summary>
        /// Nothing happens on failure. On success the screen locks, player data is updated, and the
        /// result animation receives the old base character, a freshly loaded one and the used
        /// equipment.
        /// </summary>
        public void UnitComposeCallback(bool succeed, object obj)
        {
            if (succeed)
            {
                isLock = true;
                EnhanceButtonEnabled(false);
                PlayerSceneData.GetInstance().playerChangedItemId = baseCharacter.id;
                SceneController.GetInstance().UpdatePlayerData();
                //show animation
                GameObject go = (GameObject)Instantiate(Resources.Load("prefab/UnitComposeAnimation"));
                go.name = "unitComposeAnimation";
                UnitComposeAnimation ulba = go.GetComponent<UnitComposeAnimation>();
                BEPlayerCharacterInfo pci;
                UnitEnhanceSuccessType successType;
				// Hero and NPC results come back as different response types; both carry a success
				// type and a sword skill id, where an id of 0 or less clears the sword skill.
				if (!baseCharacter.isNPC) {
					pci = BEPlayerInfoManager.GetPlayerCharacterInfo();
					BELHeroWeaponCategoryEnhanceResponse temp = obj as BELHeroWeaponCategoryEnhanceResponse;
					successType = (UnitEnhanceSuccessType)temp.success_type;
					if(temp.weapon_mastery.m_sword_skill_id > 0){
						pci.swordSkill = GlobalData.MasterData.swordSkillHb[temp.weapon_mastery.m_sword_skill_id] as MSwordSkill;
					}else{
						pci.swordSkill = null;
					}
				} else {
					pci = BEPlayerCharacterInfo.CharacterInfoFromID(baseCharacter.id, true);
					BELNPCWeaponCategoryEnhanceResponse temp = obj as BELNPCWeaponCategoryEnhanceResponse;
					// For NPCs the new sword skill id is also written into the signed-in NPC
					// character table.
					updatePlayerCharactorInfo(temp);
					successType = (UnitEnhanceSuccessType)temp.success_type;
					if(temp.weapon_mastery.m_sword_skill_id > 0){
						pci.swordSkill = GlobalData.MasterData.swordSkillHb[temp.weapon_mastery.m_sword_skill_id] as MSwordSkill;
					}else{
						pci.swordSkill = null;
					}
				}

                ulba.enhanceType = enhanceType;
                ulba.SetResultCharacter(baseCharacter, pci, selectedEquipments, successType);
                SceneController.GetInstance().PushPrefabWithName(go, string.Empty);
            }
        }

        /// <summary>
        /// Walks every NPC entry and copies the sword skill id onto the one whose id matches the
        /// response.
        /// </summary>
        void updatePlayerCharactorInfo(BELNPCWeaponCategoryEnhanceResponse obj)
        {
            foreach (DictionaryEntry o in PlayerData.playerSignInResponseData.player_npc_character_hb)
            {
                PlayerNpcCharacter pc = o.Value as PlayerNpcCharacter;
                if (obj.weapon_mastery.player_npc_character_id == pc.id)
                {
                    (PlayerData.playerSignInResponseData.player_npc_character_hb[pc.id] as PlayerNpcCharacter).m_sword_skill_id = obj.weapon_mastery.m_sword_skill_id;
                }
            }
        }

        /// <summary>
        /// Clears the lock set after a successful enhance, so material selection works again once
        /// the screen is enabled.
        /// </summary>
        void OnEnable()
        {
            isLock = false;
        }


        /// <summary>
        /// Rebuilds the material items from the shared selection, then the exp, coin and bar
        /// values. A null selection leaves the totals untouched and only shows the select icon.
        /// </summary>
        public void Refresh()
        {
            for (int i = materialUnitList.Count - 1; i >= 0; i--)
            {
                GameObject go = materialUnitList[i];
                if (go != null)
                {
                    Destroy(go);
                    materialUnitList.RemoveAt(i);
                }
            }
            selectedItems.Clear();

            List<SceneEquipmentData> selectedList = PlayerSceneData.GetInstance().GetAllSelectedEquipment();

            if (selectedList != null)
            {
                if (selectedList.Count > 0)
                {
                    EnhanceButtonEnabled(true);
                    this.selectIcon.SetActive(false);
                }
                else
                {
                    EnhanceButtonEnabled(false);
                    this.selectIcon.SetActive(true);
                }
                for (int i = 0; i < selectedList.Count; i++)
                {
                    SceneEquipmentData item = selectedList[i];
                    if (!item.baseEquipment)
                    {
                        // The frame is found by the entry's position in the selection, so entry 0
                        // goes into "UnitMaterialFrame1".
                        string unitFrameName = string.Format("UnitMaterialFrame{0}", i + 1);
                        GameObject unitFrameGo = GameObject.Find(unitFrameName);

                        GameObject listItem = (GameObject)Instantiate(Resources.Load("prefab/ListItem"));
                        listItem.transform.parent = unitFrameGo.transform;
                        listItem.transform.localScale = new Vector3(0.95f, 0.95f, 0.95f);
                        listItem.transform.localPosition = new Vector3(5f, -4f, 0f);
                        materialUnitList.Add(listItem);

                        ListItem li = listItem.GetComponent<ListItem>();
                        li.isSelected = false;
                        li.allowClick = true;
                        li.itemClickFunc = OnItemClickCallback;
                        li.itemPressFunc = OnItemPressCallback;
						BEEquipment equipment = BEEquipment.EquipmentFromIdAndType(item.equipmentId, EquipmentType.EquipmentWeapon);
						li.SetItemData(equipment, ItemType.Weapon, SortType.Level);
                        selectedItems.Add(li);
                    }
                }

                getExp.text = TextFormatter.CommaSeperatedNumberFromInt(ComposeGetExp(selectedList));
                // ComposeNeedCoins runs after the button state set above and may disable it again
                // when coins are short.
                needCoin.text = TextFormatter.CommaSeperatedNumberFromInt(ComposeNeedCoins(selectedList));
				if (selectedList.Count == 0) {
					expBar.value = 0f;
				} else {
					// Bar shows exp after composing; exp 300 plus 500 gained with total 1000 gives
					// 0.8.
					expBar.value = (float)(baseCharacter.weaponCategoryExp + ComposeGetExp(selectedList)) / (float)baseCharacter.weaponCategoryTotalExp;
				}
            }
            else
            {
                this.selectIcon.SetActive(true);
            }
        }

        /// <summary>
        /// A disabled button gets its disabled sprite, loses its collider so it takes no clicks,
        /// and is drawn at 0.6 alpha.
        /// </summary>
        private void EnhanceButtonEnabled(bool enabled)
        {
            if (enabled)
            {
                enhanceBtn.spriteName = "commonBtnsmall_left";
                enhanceBtn.gameObject.GetComponent<BoxCollider>().enabled = true;
                enhanceBtn.color = Color.white;
            }
            else
            {
                enhanceBtn.spriteName = "commonBtnsmall_left_disabled";
                enhanceBtn.gameObject.GetComponent<BoxCollider>().enabled = false;
                enhanceBtn.color = new Color(1f, 1f, 1f, 0.6f);
            }
        }

        /// <summary>
        /// Sums the training exp that each non-base entry gives as a sub weapon; the list must not
        /// be null.
        /// </summary>
        private int ComposeGetExp(List<SceneEquipmentData> selectdList)
        {
            int exp = 0;

            foreach (SceneEquipmentData item in selectdList)
            {

                if (!item.baseEquipment)
                {
                    BEEquipment equipment = BEEquipment.EquipmentFromIdAndType(item.equipmentId, EquipmentType.EquipmentWeapon);
                    exp += BLLCharacterPrdicate.TrainingGainedExpForSubWeapon(equipment);
                }

            }

            return exp;
        }

        /// <summary>
        /// Returns the coin cost for the non-base entries and also sets the coin label color and
        /// the enhance button. Null or no materials give 0 with the button disabled.
        /// </summary>
        private int ComposeNeedCoins(List<SceneEquipmentData> selectdList)
        {
            List<BEEquipment> equipmentList = new List<BEEquipment>();

            if(selectdList != null){
                foreach (SceneEquipmentData item in selectdList)
                {
                    if (!item.baseEquipment)
                    {
                        BEEquipment equipment = BEEquipment.EquipmentFromIdAndType(item.equipmentId, EquipmentType.EquipmentWeapon);
                        equipmentList.Add(equipment);
                    }
                }

                if (equipmentList.Count > 0)
                {
                    int coin =  BLLCharacterPrdicate.TrainingPriceForCharacterWeaponCategory(this.baseCharacter, equipmentList);
                    // When the cost exceeds the player's money, the label turns red and the button
                    // is disabled.
                    if (coin > PlayerData.playerSignInResponseData.player.money)
                    {
                        EnhanceButtonEnabled(false);
                        needCoin.color = Color.red;
                    }
                    else
                    {
                        // Gold matching the [ffd800] level tag (216/255 ≈ 0.847).
                        needCoin.color = new Color(1f,0.84705883f,0f);
                        if(selectdList != null && selectdList.Count > 0){
                            EnhanceButtonEnabled(true);
                        }else{
                            EnhanceButtonEnabled(false);
                        }
                    }
                    return coin;
                }
                else
                {
                    needCoin.color = new Color(1f,0.84705883f,0f);
                    EnhanceButtonEnabled(false);
                    return 0;
                }
            }else{
                needCoin.color = new Color(1f,0.84705883f,0f);
                EnhanceButtonEnabled(false);
                return 0;
            }
        }

        /// <summary>
        /// Clears the shared selection state so the next screen starts empty, destroys the material
        /// items, and unsubscribes from SceneController unless it is already gone.
        /// </summary>
        void OnDestroy()
        {
            PlayerSceneData.GetInstance().ClearUnitDataState();
            PlayerSceneData.GetInstance().ClearEquipmentDataState();

            for(int i = materialUnitList.Count - 1;i >= 0;i--)
            {
                GameObject go = materialUnitList[i];
                if(go != null)
                {
                    Destroy (go);
                    materialUnitList.RemoveAt(i);
                }
            }

            if (SceneController.sharedInstance == null) { return; }
            SceneController.GetInstance().onMoveInStart -= OnViewMoveInStart;
            SceneController.GetInstance().onMoveInComplete -= OnViewMoveInComplete;
        }
		
		/// <summary>
		/// Opens the base character's detail view and hides the selected view.
		/// </summary>
		public void OnBaseItemClickCallback(ListItem item) {
            GameObject go = (GameObject)Instantiate(Resources.Load("prefab/UnitDetail"));
            go.name = "UnitDetail";
            UnitDetail ud = go.GetComponent<UnitDetail>();
			ud.SetCharacter(baseCharacter, true);
            SceneController.GetInstance().PushPrefabWithName(go, LanguageJP.UnitDetail_Tile);
            SceneController.GetInstance().SetSelectdViewVisible(false);
		}
    }
}
