/*
 * Builds the item top menu. Start creates a sell button, an item list button, a separator and an
 * other-items button at fixed heights. It adds all four to the inherited buttons collection and
 * starts the inherited move animation. Each click handler instantiates a list prefab and pushes it
 * through SceneController with a title. The move-in subscription made in Start is removed in
 * OnDestroy.
 */
using UnityEngine;
using Game.Scene.Common;
using Game.Scene.Materials;
using Game.Language;

namespace Game.Scene.Equipment
{
	public class ItemTop : MoveAnimation {
		public GameObject mGrid;
		
		public void Start () {
			SceneController.GetInstance().SetHeaderStyle(HeaderStyle.NormalStyle);
			SceneController.GetInstance().onMoveInStart += ViewMoveInStart;
			// The entries sit at y 290, 165, 50 and -50, list button at the top. Their UIPanel
			// depths order overlapping panels, and the sell button has the highest depth, 5.
			GameObject sellItemBtn = InstantiateUtil.InstantiateObject("sellBtn", "prefab/MenuButtonNew",new Vector3(0,165,0), Vector3.one, gameObject.transform, false);
			sellItemBtn.GetComponent<MenuButtonNew>().SetBtnTitle(LanguageJP.ItemSell_Tile);
			sellItemBtn.GetComponent<UIPanel>().depth = 5;
			UIEventListener.Get(sellItemBtn).onClick = InventryTop_OnItemSellClicked;
			buttons.Add(sellItemBtn);
			
			GameObject itemListBtn = InstantiateUtil.InstantiateObject("listBtn", "prefab/MenuButtonNew",new Vector3(0,290,0), Vector3.one, gameObject.transform, false);
			itemListBtn.GetComponent<MenuButtonNew>().SetBtnTitle(LanguageJP.InventryTopMenu_ItemList);
			itemListBtn.GetComponent<UIPanel>().depth = 3;
			UIEventListener.Get(itemListBtn).onClick = InventryTop_OnItemListClicked;
			buttons.Add(itemListBtn);

			GameObject itemListComplexBtn = InstantiateUtil.InstantiateObject("equipmentSeparateBorder", "prefab/equipmentSeparateBorder",new Vector3(0,50,0), Vector3.one, gameObject.transform, false);
			itemListComplexBtn.GetComponent<UIPanel>().depth = 2;
			buttons.Add(itemListComplexBtn);
			
			GameObject otherItemBtn = InstantiateUtil.InstantiateObject("otherItemBtn", "prefab/MenuButtonNew",new Vector3(0,-50,0), Vector3.one, gameObject.transform, false);
			otherItemBtn.GetComponent<MenuButtonNew>().SetBtnTitle(LanguageJP.ItemList_Complex_Title);
			otherItemBtn.GetComponent<UIPanel>().depth = 3;
			UIEventListener.Get(otherItemBtn).onClick = InventryTop_OnItemListComplexClicked;
			buttons.Add(otherItemBtn);

			ContinueMoveAnimation();
			
			gameObject.AddComponent<SenceListButtonHelp>();
		}
		
		public void InventryTop_OnItemSellClicked(GameObject button) {
			// The sell list uses its own prefab and sets isForSell, which makes its row clicks
			// open sell details. Both list paths name the new object itemList.
			GameObject prefab = (GameObject)GameObject.Instantiate(Resources.Load("prefab/itemSellListNew"));
			prefab.name = "itemList";
			ItemSellList itemSellList = prefab.GetComponent<ItemSellList>();
			itemSellList.isForSell = true;
			SceneController.GetInstance().PushPrefabWithName(prefab, LanguageJP.ItemSell_Tile, false);
		}
		
		public void InventryTop_OnItemListClicked(GameObject button) {
			GameObject prefab = (GameObject)GameObject.Instantiate(Resources.Load("prefab/itemList"));
			prefab.name = "itemList";
			ItemSellList itemSellList = prefab.GetComponent<ItemSellList>();
			SceneController.GetInstance().PushPrefabWithName(prefab, LanguageJP.ItemList_Tile, false);
		}

		public void InventryTop_OnItemListComplexClicked(GameObject button) {
			GameObject prefab = (GameObject)GameObject.Instantiate(Resources.Load("prefab/InventryOtherItemList"));
			prefab.name = "otherItemList";
			SceneController.GetInstance().PushPrefabWithName(prefab, LanguageJP.ItemList_Complex_Title, false);
		}
		
		public void ViewMoveInStart(GameObject go) {
			// The controller raises this event for every view it moves in, so other views are
			// ignored.
			if(gameObject != go) return;
			
			SceneController.GetInstance().SetMainBackgroundImageType(MainBackGroundImageType.CommonBg, false, 0);
		}
		
		void OnDestroy(){
			SceneController.GetInstance().onMoveInStart -= ViewMoveInStart;
		}
	}
}
