/*
 * Builds the equipment hub menu and opens the four screens behind it. Start sets the header,
 * subscribes to the scene controller's move-in event, creates four menu buttons under mGrid and
 * registers them in the inherited buttons list before ContinueMoveAnimation runs. Each click
 * handler loads a list prefab, configures its component, pushes it with a title and hides the
 * selected view; OnDestroy removes the move-in subscription.
 */
using System.Collections.Generic;
using Game.Scene.Common;
using UnityEngine;
using Game.Api.Model;
using Game.GlobalData;
using Game.BusinessEntities;
using Game.MasterEntities;
using Game.Language;
using Game.Scene.Materials;

namespace Game.Scene.Equipment
{
    public class EquipmentTop : MoveAnimation
    {
        public UIGrid mGrid;

        public void Start()
        {
            SceneController.GetInstance().SetHeaderStyle(HeaderStyle.NormalStyle);
            // The handler added here is removed in OnDestroy; without that the controller's event
            // would keep a reference to a destroyed menu.
            SceneController.GetInstance().onMoveInStart += ViewMoveInStart;

            // Buttons are placed 125 units apart (y = 0, -125, -250, -375) and given panel depth
            // 2; each click handler receives the button's GameObject.
            var btn1 = InstantiateUtil.InstantiateObject("equipmentListBtn", "prefab/MenuButtonNew",
                                                              new Vector3(0, 0, 0), Vector3.one, mGrid.transform, false);
            btn1.GetComponent<MenuButtonNew>().SetBtnTitle(LanguageJP.EquipmentTopMenu_EquipmentList);
            btn1.GetComponent<UIPanel>().depth = 2;
            UIEventListener.Get(btn1).onClick = EquipmentTop_OnListClicked;
            this.buttons.Add(btn1);

            var btn2 = InstantiateUtil.InstantiateObject("equipmentSellBtn", "prefab/MenuButtonNew",
                                                              new Vector3(0, -125, 0), Vector3.one, mGrid.transform, false);
            btn2.GetComponent<MenuButtonNew>().SetBtnTitle(LanguageJP.EquipmentTopMenu_EquipmentSell);
            btn2.GetComponent<UIPanel>().depth = 2;
            UIEventListener.Get(btn2).onClick = EquipmentTop_OnSellClicked;
            this.buttons.Add(btn2);

            var btn3 = InstantiateUtil.InstantiateObject("materialListBtn", "prefab/MenuButtonNew",
                                                              new Vector3(0, -250, 0), Vector3.one, mGrid.transform, false);
            btn3.GetComponent<MenuButtonNew>().SetBtnTitle(LanguageJP.EquipmentTopMenu_MaterialList);
            btn3.GetComponent<UIPanel>().depth = 2;
            UIEventListener.Get(btn3).onClick = EquipmentTop_OnMaterialListClicked;
            this.buttons.Add(btn3);

            var btn4 = InstantiateUtil.InstantiateObject("materialSellBtn", "prefab/MenuButtonNew",
                                                              new Vector3(0, -375, 0), Vector3.one, mGrid.transform, false);
            btn4.GetComponent<MenuButtonNew>().SetBtnTitle(LanguageJP.EquipmentTopMenu_MaterialSell);
            btn4.GetComponent<UIPanel>().depth = 2;
            UIEventListener.Get(btn4).onClick = EquipmentTop_OnMaterialSellClicked;
            this.buttons.Add(btn4);

            // Called only after all four buttons are in the inherited buttons list.
            ContinueMoveAnimation();
            gameObject.AddComponent<SenceListButtonHelp>();
        }

        /// <summary>
        /// Raises the equipment list button clicked event.
        /// Which will push the equipment list view
        /// </summary>
        /// <param name="button">Button.</param>
        public void EquipmentTop_OnListClicked(GameObject button)
        {
            // The list and sell screens share the equipmentListNew prefab and differ by the
            // component added at runtime and the object name; Initialize runs before
            // StartInitializeList.
            var equipmentListPrefab = (GameObject)Instantiate(Resources.Load("prefab/equipmentListNew"));
            equipmentListPrefab.name = "equipmentList";
            EquipmentList equipmentList = equipmentListPrefab.AddComponent<EquipmentList>();
            equipmentList.Initialize();
            equipmentList.StartInitializeList();
            SceneController.GetInstance().PushPrefabWithName(equipmentListPrefab, LanguageJP.EquipmentList_Title, false);
            SceneController.GetInstance().SetSelectdViewVisible(false);
        }

        /// <summary>
        /// Raises the OnSell button click event.
        /// Which will push the equpmentSellListView
        /// </summary>
        /// <param name="button">Button.</param>
        public void EquipmentTop_OnSellClicked(GameObject button)
        {
            var equipmentListPrefab = (GameObject)Instantiate(Resources.Load("prefab/equipmentListNew"));
            equipmentListPrefab.name = "equipmentSellList";
            var equipmentList = equipmentListPrefab.AddComponent<EquipmentSellList>();
            equipmentList.Initialize();
            // The scroll view is reset after Initialize and before StartInitializeList starts the
            // list.
            equipmentList.ResetSrollViewForEquipmentSell();
            equipmentList.StartInitializeList();
            SceneController.GetInstance().PushPrefabWithName(equipmentListPrefab, LanguageJP.EquipmentSell_Title, false);
            SceneController.GetInstance().SetSelectdViewVisible(false);
        }

        public void EquipmentTop_OnMaterialListClicked(GameObject button)
        {
            // Material screens use a prefab that already carries MaterialsList, so GetComponent is
            // used, and listType is set before the push.
            var materialsListPrefab = (GameObject)Instantiate(Resources.Load("prefab/MaterialsList"));
            materialsListPrefab.name = "materialsList";
            var materialsList = materialsListPrefab.GetComponent<MaterialsList>();
            materialsList.listType = MaterialsList.Enum_ListType.List;
            SceneController.GetInstance().PushPrefabWithName(materialsListPrefab, LanguageJP.MaterialsList_Tile, false);
            SceneController.GetInstance().SetSelectdViewVisible(false);
        }

        public void EquipmentTop_OnMaterialSellClicked(GameObject button)
        {
            var materialsListPrefab = (GameObject)Instantiate(Resources.Load("prefab/MaterialsList"));
            var materialsList = materialsListPrefab.GetComponent<MaterialsList>();
            // SellList mode is the only difference from the material list handler apart from the
            // object name and title.
            materialsList.listType = MaterialsList.Enum_ListType.SellList;
            materialsListPrefab.name = "materialSellList";
            SceneController.GetInstance().PushPrefabWithName(materialsListPrefab, LanguageJP.MaterialSell_Tile, false);
            SceneController.GetInstance().SetSelectdViewVisible(false);
        }

        /// <summary>
        /// Raises the view move in start event.
        /// </summary>
        /// <param name="go">Go.</param>
        public void ViewMoveInStart(GameObject go)
        {
            // onMoveInStart fires for every view moving in; only this menu's own object switches
            // the background to the common image.
            if (go != gameObject) return;
            SceneController.GetInstance().SetMainBackgroundImageType(MainBackGroundImageType.CommonBg, false, 0);
        }

        void OnDestroy()
        {
            // Skips unsubscribing when no shared scene controller instance exists.
            if (SceneController.sharedInstance == null) return;
            SceneController.GetInstance().onMoveInStart -= ViewMoveInStart;
        }
    }
}
