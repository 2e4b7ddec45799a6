/*
 * Builds the inventory top menu and opens the screens reached from it. Start sets the header
 * style, subscribes to SceneController's move events, creates a vertical column of menu buttons
 * under srGrid, adds each to the inherited buttons list, and starts the inherited move animation.
 * Each click handler loads a prefab from Resources, names it, prepares its script where needed,
 * and pushes it onto the SceneController stack. The move events are shared by every screen, so
 * each handler first checks that the event is about this page. On move-in it may spawn a tutorial
 * overlay and show an enhancement campaign label. OnDestroy removes the subscriptions.
 */
using System.Collections.Generic;
using UnityEngine;
using Game;
using Game.Scene.Common;
using Game.BusinessEntities;
using Game.Language;
using Game.GlobalData;
using Game.Util;
using Game.Scene.Tutorial;

namespace Game.Scene.Inventry
{
    public class InventryTop : MoveAnimation
    {
        /// <summary>
        /// Parent for every generated menu button; the button positions are local to this
        /// transform.
        /// </summary>
        public GameObject srGrid;
        /// <summary>
        /// Campaign label that is moved onto the enhance button while an enhancement campaign is
        /// running.
        /// </summary>
        public UILabel enhanceEventLabel;
        /// <summary>
        /// Stored in a field because ViewMoveInComplete later uses it as the parent for the
        /// campaign label.
        /// </summary>
        GameObject equipmentEnhanceBtn;
        /// <summary>
        /// Makes the label's jump animation play only the first time the label is shown on this
        /// page instance.
        /// </summary>
        bool isFirstInPage = true;

        public override void Start()
        {
            SceneController.GetInstance().SetHeaderStyle(HeaderStyle.ArcStyle);
            // These handlers are removed in OnDestroy; without that, the controller would keep
            // calling into a destroyed page.
            SceneController.GetInstance().onMoveInStart += ViewMoveInStart;       
            SceneController.GetInstance().onMoveInComplete += ViewMoveInComplete;
            SceneController.GetInstance().onMoveOutComplete += ViewMoveOutComplete;

            GameObject imgBg = gameObject.transform.FindChild("img").gameObject;

            // The background goes into buttons first, so the move animation handles it together
            // with the menu buttons.
            buttons.Add(imgBg);

            // Buttons are stacked 125 units apart (0, -125, -250, -375, then -575, -700, -825);
            // the separator at -475 adds an extra 100-unit gap between the equipment group and the
            // item group.
            GameObject equipmentProduceBtn = InstantiateUtil.InstantiateObject("equipmentProduceBtn", "prefab/MenuButtonNew", new Vector3(0f, 0f, 0), Vector3.one, srGrid.transform, false);
            equipmentProduceBtn.GetComponent<MenuButtonNew>().SetBtnTitle(LanguageJP.EquipmentTopMenu_EquipmentProduce);
            equipmentProduceBtn.GetComponent<UIPanel>().depth = 2;
            // Only the produce button gets this stop callback, so the tutorial step check runs
            // when that button's top effect stops.
            equipmentProduceBtn.GetComponent<MenuButtonNew>()._topEffect.stopCallBack = StopAinmCallBack;
            UIEventListener.Get(equipmentProduceBtn).onClick = this.EquipmentTop_OnProduceClicked;
            buttons.Add(equipmentProduceBtn);

            equipmentEnhanceBtn = InstantiateUtil.InstantiateObject("equipmentEnhanceBtn", "prefab/MenuButtonNew", new Vector3(0f, -125f, 0), Vector3.one, srGrid.transform, false);
            equipmentEnhanceBtn.GetComponent<MenuButtonNew>().SetBtnTitle(LanguageJP.EquipmentTopMenu_EquipmentEnhance);
            equipmentEnhanceBtn.GetComponent<UIPanel>().depth = 2;
            UIEventListener.Get(equipmentEnhanceBtn).onClick = this.EquipmentTop_OnEnhanceClicked;
            buttons.Add(equipmentEnhanceBtn);

            GameObject equipmentQualityUpBtn = InstantiateUtil.InstantiateObject("equipmentQualityUpBtn", "prefab/MenuButtonNew", new Vector3(0f, -250f, 0), Vector3.one, srGrid.transform, false);
            equipmentQualityUpBtn.GetComponent<MenuButtonNew>().SetBtnTitle(LanguageJP.EquipmentTopMenu_EquipmentQualityUp);
            equipmentQualityUpBtn.GetComponent<UIPanel>().depth = 2;
            UIEventListener.Get(equipmentQualityUpBtn).onClick = this.EquipmentTop_OnQualityUpClicked; 
            buttons.Add(equipmentQualityUpBtn);

            GameObject equipmentBtn = InstantiateUtil.InstantiateObject("equipmentBtn", "prefab/MenuButtonNew", new Vector3(0f, -375f, 0), Vector3.one, srGrid.transform, false);
            equipmentBtn.GetComponent<MenuButtonNew>().SetBtnTitle(LanguageJP.InventryTopMenu_Equipment);
            equipmentBtn.GetComponent<MenuButtonNew>().hasSubButton = true;
            equipmentBtn.GetComponent<UIPanel>().depth = 2;
            UIEventListener.Get(equipmentBtn).onClick = this.InventryTop_OnEquipmentClicked;
            buttons.Add(equipmentBtn);

            GameObject eqBorderObj = InstantiateUtil.InstantiateObject("equipmentSeparateBorder", "prefab/equipmentSeparateBorder", new Vector3(0f, -475f, 0), Vector3.one, srGrid.transform, false);
            eqBorderObj.GetComponent<UIPanel>().depth = 2;
            buttons.Add(eqBorderObj);

            GameObject composeBtn = InstantiateUtil.InstantiateObject("composeBtn", "prefab/MenuButtonNew", new Vector3(0f, -575f, 0), Vector3.one, srGrid.transform, false);
            composeBtn.GetComponent<MenuButtonNew>().SetBtnTitle(LanguageJP.InventryTopMenu_ItemCompose);
            composeBtn.GetComponent<UIPanel>().depth = 2;
            UIEventListener.Get(composeBtn).onClick = this.InventryTop_OnItemComposeClicked;
            buttons.Add(composeBtn);

            GameObject cookingBtn = InstantiateUtil.InstantiateObject("cookingBtn", "prefab/MenuButtonNew", new Vector3(0f, -700f, 0), Vector3.one, srGrid.transform, false);
            cookingBtn.GetComponent<MenuButtonNew>().SetBtnTitle(LanguageJP.InventryTopMenu_ItemCook);
            cookingBtn.GetComponent<UIPanel>().depth = 2;
            UIEventListener.Get(cookingBtn).onClick = this.InventryTop_OnCookingClicked;
            buttons.Add(cookingBtn);


            GameObject itemTopBtn = InstantiateUtil.InstantiateObject("itemTop", "prefab/MenuButtonNew", new Vector3(0f, -825f, 0), Vector3.one, srGrid.transform, false);
            itemTopBtn.GetComponent<MenuButtonNew>().SetBtnTitle(LanguageJP.InventryTopMenu_ItemTop);
            itemTopBtn.GetComponent<MenuButtonNew>().hasSubButton = true;
            itemTopBtn.GetComponent<UIPanel>().depth = 2;
            UIEventListener.Get(itemTopBtn).onClick = this.InventryTop_OnItemTopClicked;
            buttons.Add(itemTopBtn);


            // Starts the inherited move animation only after buttons holds all eight entries, the
            // background, seven buttons and the separator.
            ContinueMoveAnimation();

            gameObject.AddComponent<SenceListButtonHelp>();
        }

        public void EquipmentTop_OnProduceClicked(GameObject button)
        {
            // Before the item tutorial is cleared, the player goes straight to a weapon production
            // list filtered by the hero's weapon category. After it is cleared, the general
            // development screen opens instead.
            if (PlayerData.playerSignInResponseData.play_tutorials.item_clear == false)
            {
                int weaponType = PlayerData.playerSignInResponseData.hero_character.m_weapon_category_id;
                GameObject equipmentProduceScene = (GameObject)Instantiate(Resources.Load("prefab/equipmentGenerate"));
                List<BEEquipment> produceList = BEEquipmentDataManager.GetEquipmentToBeProducedByType(EquipmentType.EquipmentWeapon, weaponType, false);
                equipmentProduceScene.name = "equipmentGenerateList";
                // The produce list is set before the push, so the screen has its data when it is
                // shown.
                equipmentProduceScene.GetComponent<Equipment.EquipmentGenerate>().produceList = produceList;
                SceneController.GetInstance().PushPrefabWithName(equipmentProduceScene, LanguageJP.EquipmentWeapon_Title, false);
                SceneController.GetInstance().SetSelectdViewVisible(false);
            }
            else
            {
                GameObject equipmentDevelopmentObj = (GameObject)Instantiate(Resources.Load("prefab/equipmentDevelopment"));
                equipmentDevelopmentObj.name = "equipmentDevelopment";
                equipmentDevelopmentObj.GetComponent<Equipment.EquipmentDevelopment>().FillData();
                SceneController.GetInstance().PushPrefabWithName(equipmentDevelopmentObj, LanguageJP.EquipmentDevelopment_Title, false);
                SceneController.GetInstance().SetSelectdViewVisible(false);
            }
           
        }

        public void EquipmentTop_OnEnhanceClicked(GameObject button)
        {
            GameObject equipmentListObj = (GameObject)Instantiate(Resources.Load("prefab/equipmentListNew"));
            equipmentListObj.name = "equipmentList";
            // The shared equipmentListNew prefab gets its behaviour from the component added here;
            // Initialize has to run before StartInitializeList.
            Equipment.EquipmentList script = equipmentListObj.AddComponent<Equipment.EquipmentEnhanceList>();
            script.Initialize();
            script.StartInitializeList();
            SceneController.GetInstance().PushPrefabWithName(equipmentListObj, LanguageJP.EquipmentEnhance_Title, false);
            SceneController.GetInstance().SetSelectdViewVisible(false);
        }

        /// <summary>
        /// Uses the UnitListNew prefab with a quality-up list component, and sets the sort type
        /// between Initialize and StartInitializeList so the first list build is sorted by
        /// quality-up level.
        /// </summary>
        public void EquipmentTop_OnQualityUpClicked(GameObject button)
        {
            GameObject equimpentListObj = (GameObject)Instantiate(Resources.Load("prefab/UnitListNew"));
            equimpentListObj.name = "equipmentList";
            Equipment.EquipmentList script = equimpentListObj.AddComponent<Equipment.EquipmentQualityUpList>();
            script.Initialize();
            script.SortType = SortType.EquipmentQualityUpLv;
            script.StartInitializeList();
            SceneController.GetInstance().PushPrefabWithName(equimpentListObj, LanguageJP.EquipmentTopMenu_EquipmentQualityUp, false);
            SceneController.GetInstance().SetSelectdViewVisible(false);
        }

        public void InventryTop_OnCookingClicked(GameObject button)
        {
            GameObject cookingListObj = (GameObject)Instantiate(Resources.Load("prefab/CuisineList"));
            cookingListObj.name = "cookingList";
            // Unlike the equipment screens, these pushes leave out the third argument and do not
            // hide the selected view.
            SceneController.GetInstance().PushPrefabWithName(cookingListObj, LanguageJP.CuisineTop_title);
        }

        public void InventryTop_OnEquipmentClicked(GameObject button)
        {
            GameObject equipmentListObj = (GameObject)Instantiate(Resources.Load("prefab/equipmentTop"));
            equipmentListObj.name = "equipmentTop";
            SceneController.GetInstance().PushPrefabWithName(equipmentListObj, LanguageJP.EquipmentTop_Title);
        }

        public void InventryTop_OnItemTopClicked(GameObject button)
        {
            GameObject itemListObj = (GameObject)Instantiate(Resources.Load("prefab/ItemTop"));
            itemListObj.name = "ItemTop";
            SceneController.GetInstance().PushPrefabWithName(itemListObj, LanguageJP.ItemTop_Tile);
        }

        public void InventryTop_OnItemListClicked(GameObject button)
        {
            GameObject itemListObj = (GameObject)Instantiate(Resources.Load("prefab/itemList"));
            itemListObj.name = "itemList";
            Equipment.ItemSellList itemListScript = itemListObj.GetComponent<Equipment.ItemSellList>();
            SceneController.GetInstance().PushPrefabWithName(itemListObj, LanguageJP.ItemList_Tile);
        }
     

        public void InventryTop_OnItemComposeClicked(GameObject button)
        {
            GameObject itemListObj = (GameObject)Instantiate(Resources.Load("prefab/itemCompose"));
            itemListObj.name = "itemCompose";
            Materials.ItemCompose itemListScript = itemListObj.GetComponent<Materials.ItemCompose>();
            itemListScript.InitializeList();
            // The compose screen calls this callback back into this page when a compose finishes,
            // whether or not it succeeded.
            itemListScript.composeItemFunc = this.ComposeItemCallback;
            SceneController.GetInstance().PushPrefabWithName(itemListObj, LanguageJP.ItemCompose_Tile);
        }



        /// <summary>
        /// Removes the compose logic component from the header object, if the header exists. Both
        /// arguments are ignored.
        /// </summary>
        public void ComposeItemCallback(bool success, object obj)
        {
            GameObject gameObj = GameObject.Find("header");
            if (gameObj != null)
            {
                BELItemComposeLogic script = gameObj.GetComponent<BELItemComposeLogic>();
                Destroy(script);
            }
        }

        public void InventryTop_OnItemSellClicked(GameObject button)
        {
            GameObject itemListObj = (GameObject)Instantiate(Resources.Load("prefab/itemSellListNew"));
            itemListObj.name = "itemList";
            Equipment.ItemSellList itemListScript = itemListObj.GetComponent<Equipment.ItemSellList>();
            // Switches the shared ItemSellList script into sell mode before the screen is pushed.
            itemListScript.isForSell = true;
            SceneController.GetInstance().PushPrefabWithName(itemListObj, LanguageJP.ItemSell_Tile);
        }

        public void ViewMoveInStart(GameObject go)
        {
            // Every screen's move-in reaches this handler, so only this page's own move-in changes
            // the background.
            if (go != gameObject)
            {
                return;
            }
            SceneController.GetInstance().SetMainBackgroundImageType(MainBackGroundImageType.CommonBg, false, 0);
        }

        /// <summary>
        /// stopmoveIN
        /// </summary>
        public void StopAinmCallBack()
        {
            // Advances the inventory tutorial only when the second-stage inventory tutorial is
            // active and the current page is one of three listed pages. Otherwise nothing happens.
            if (TutorialController.TutorialSecond(TutorialSecondPageType.InventoryTop))
            {
                if (TutorialController.getInstance().currentPage == "0384" || TutorialController.getInstance().currentPage == "1320" || TutorialController.getInstance().currentPage == "1470")
                {
                    TutorialInventory.Instance.MoveStep();
                    return;
                }
            }
        }


        public void ViewMoveInComplete(GameObject go)
        {
            if (go != gameObject
                )
            {
                return;
            }



            if (TutorialController.TutorialSecond(TutorialSecondPageType.InventoryTop))
            {
                // Creates the tutorial overlay only once. It goes under this page's parent at z
                // -10, so it is drawn in front of the page.
                if (TutorialInventory.Instance == null)
                {
                    GameObject tutorial = Instantiate(Resources.Load("prefab/TutorialInventoy")) as GameObject;
                    tutorial.transform.parent = gameObject.transform.parent;
                    tutorial.transform.localPosition = new Vector3(0, 0, -10);
                    tutorial.transform.localScale = Vector3.one;
                }
            }
                
            // campaign for enhancement
            if (PlayerData.playerSignInResponseData.m_equipment_level_up_success_campaign_info != null && PlayerData.playerSignInResponseData.play_tutorials.item_clear == true)
            {
                // The window is inclusive at both ends: with start 100 and end 200, server times
                // 100 through 200 show the label.
                int _nowTime = TimeStampController.getServerNowTime();
                int _startSecond = (int)PlayerData.playerSignInResponseData.m_equipment_level_up_success_campaign_info.start_second;
                int _endSecond = (int)PlayerData.playerSignInResponseData.m_equipment_level_up_success_campaign_info.end_second;

                if (_startSecond <= _nowTime && _endSecond >= _nowTime)
                {
                    // Reparenting makes the label a child of the enhance button, and the local
                    // position places it relative to that button.
                    enhanceEventLabel.transform.parent = equipmentEnhanceBtn.transform;
                    enhanceEventLabel.transform.localPosition = new Vector3(36f, 39f, 0f);
                    // The label is shown one second after the move-in completes; Invoke finds the
                    // method by its name string.
                    Invoke("setEnentLabelVisible", 1);
                }
            }
        }

        public void ViewMoveOutComplete(GameObject go)
        {
            if (go != gameObject)
            {
                return;
            }
            // Hides the label on move-out, so each later move-in can show it again after the
            // delay.
            enhanceEventLabel.gameObject.SetActive(false);
        }

        void setEnentLabelVisible()
        {
            // The jump animation is set up only on the first showing; later showings just
            // reactivate the label.
            if (isFirstInPage == true)
            {
                CommonWordAnimation commonAnimation = enhanceEventLabel.GetComponent<CommonWordAnimation>();
                commonAnimation.setWordString_jump(enhanceEventLabel, false, 10f, 0.1f);
                isFirstInPage = false;
            }
            enhanceEventLabel.gameObject.SetActive(true);
        }

        void OnDestroy()
        {
            // If the controller is already gone, for example during teardown, there is nothing to
            // unsubscribe from.
            if (SceneController.sharedInstance == null)
            {
                return;
            }
            SceneController.GetInstance().onMoveInStart -= ViewMoveInStart;
            SceneController.GetInstance().onMoveInComplete -= ViewMoveInComplete;
            SceneController.GetInstance().onMoveOutComplete -= ViewMoveOutComplete;
        }
    }
}
