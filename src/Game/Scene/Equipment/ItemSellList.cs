/*
 * Builds a scrolling list of the player's dishes or ingredients, one row per entity, and opens a
 * sell-detail screen for a clicked row only when isForSell is set. Start marks the dish tab as
 * selected and subscribes to the scene controller's move-in events. When this view's first move-in
 * completes, the InitializeItemList coroutine builds rows in batches under the shared rendering
 * flag. setGridContent then updates the count label, the empty panel and the grid children, and
 * places a trailing slot object. The two tab handlers switch itemType and rebuild, and RefreshList
 * updates or removes only the rows of one master id.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Game.Scene.Common;
using Game.BusinessEntities;
using Game.Scene.Materials;
using Game.Scene;
using Game.Language;
using UnityEngine;
using System.Linq;

namespace Game.Scene.Equipment
{
	/// <summary>
	/// 装備品一覧|アイテム一覧|アイテム売却一覧
	/// </summary>
	public class ItemSellList : MoveAble
	{
		/// <summary>
		/// Rows currently in the grid, in display order; setGridContent counts them for the label,
		/// and AddSlotItem places the slot under the last one.
		/// </summary>
		private List<GameObject> itemGameobjectList;
	
		public GameObject mGrid;
		public GameObject mScroll;

		public GameObject ownNumPanel;
		public UILabel lblOwnNum;

		/// <summary>
		/// Selects the data that InitializeItemList and RefreshList read: Dish reads dishes, and
		/// every other value reads ingredients.
		/// </summary>
		public ItemType itemType;

		/// <summary>
		/// ItemTop sets this before pushing the sell list; when it is false, row clicks do nothing.
		/// </summary>
		public bool isForSell;
		public GameObject noItemPanel;

		/// <summary>
		/// True while InitializeItemList is building rows; a second call waits on it, so two builds
		/// never interleave.
		/// </summary>
		private bool rendering;
		
		/// <summary>
		/// Lets ViewMoveInStart show the communication animation on the first move-in only;
		/// InitializeItemList hides it again once the rows are built.
		/// </summary>
		private bool isFirstLaunch = true;
		
		void Start()
		{
			rendering = false;
			SceneController.GetInstance().SetHeaderStyle(HeaderStyle.NormalStyle);
			itemGameobjectList = new List<GameObject>();
						
			// Styles the dish tab (btnItemFilter) as selected, with the same sprite and label
			// color that OnbtnItemFilterClicked applies.
			transform.FindChild("btnItemFilter").GetComponent<UISprite>().spriteName = "list_tab_hover";
			transform.FindChild("btnItemFilter").GetComponent<UISprite>().MakePixelPerfect();
			transform.FindChild("btnItemFilter/buttonTitle").GetComponent<UILabel>().color = new Color(0.0f, 0.98431373f, 0.92549019f, 1.0f);
			
			// OnDestroy removes these subscriptions, and ViewMoveInComplete also drops its own
			// after its first run.
			AddMoveEventHandler();
		}

		void OnDestroy()
		{
			ClearAllItems();
			// RemoveMoveEventHandler goes through SceneController.GetInstance(), so it is skipped
			// once the shared controller instance is already gone.
			if (SceneController.sharedInstance == null) {
				return;
			}
			RemoveMoveEventHandler();
		}

		/// <summary>
		/// Rebuilds every row from scratch for the current itemType. Rows stack 170 units apart
		/// below the grid origin, so the fourth row sits at y = -510. The coroutine yields one
		/// frame after every 30 source entries, so 75 entries take three frames. The other tab's
		/// collider is disabled during the build so it cannot start an overlapping rebuild, and
		/// bgOwnNum stays hidden until the count label is final.
		/// </summary>
		IEnumerator InitializeItemList()
		{
			// This yield waits frame by frame until the running rebuild finishes, so a second call
			// never runs alongside the first.
			while (rendering)
				yield return true;
			rendering = true;
			
			ClearAllItems();
			
			// index counts only rows actually created, so null entries leave no gap in names or
			// positions; renderingIndex counts every source entry toward the 30-per-frame batch.
			int index = 0;
			int renderingIndex = 0;
			
			transform.FindChild("bgOwnNum").gameObject.SetActive(false);
			
			if (itemType == ItemType.Dish) {
				transform.FindChild("btnMaterialFilter").GetComponent<BoxCollider>().enabled = false;
				List<BEDish> dishList = BEDishDataManager.GetAllDishesOfPlayer(true);
				for (int i = 0; i < dishList.Count; i ++) {
					BEDish dishItem = dishList[i];
					if (dishItem != null) {
						GameObject itemComposeSingle = InstantiateUtil.InstantiateObject("itemComposeSingle" + (index), "prefab/itemComposeSingle", new Vector3(0, -index * 170, 0), Vector3.one, mGrid.transform, false);
						index = index + 1;
										
						ItemComposeSingle itemComposeSingleScript = itemComposeSingle.GetComponent<ItemComposeSingle>();
						itemComposeSingleScript.itemClickCallBack += OnItemClickCallback;
						itemComposeSingleScript.SetItemData(dishItem, ComposeListType.Inventry);
						itemGameobjectList.Add(itemComposeSingle);
					}
					
					renderingIndex = renderingIndex + 1;
					// Values 0 to 29 pass, so the yield comes on the thirtieth entry, and the
					// batch count restarts.
					if (renderingIndex > 29)
					{
						renderingIndex = 0;
						yield return 1;
					}
				}
				transform.FindChild("btnMaterialFilter").GetComponent<BoxCollider>().enabled = true;
			}else {
				transform.FindChild("btnItemFilter").GetComponent<BoxCollider>().enabled = false;

				List<BEDishedProducingIngredient> ingredientsList = BEDishDataManager.GetAllPlayerIngredients(true);
				for (int i = 0; i < ingredientsList.Count; i ++) {
					BEDishedProducingIngredient ingredientItem = ingredientsList[i];
					if (ingredientItem != null) {
						GameObject itemComposeSingle = InstantiateUtil.InstantiateObject("itemComposeSingle" + (index), "prefab/itemComposeSingle", new Vector3(0, -index * 170, 0), Vector3.one, mGrid.transform, false);
						index = index + 1;
										
						ItemComposeSingle itemComposeSingleScript = itemComposeSingle.GetComponent<ItemComposeSingle>();
						itemComposeSingleScript.itemClickCallBack += OnItemClickCallback;
						itemComposeSingleScript.SetItemData(ingredientItem, ComposeListType.Inventry);
						itemGameobjectList.Add(itemComposeSingle);
					}
					
					renderingIndex = renderingIndex + 1;
					if (renderingIndex > 29)
					{
						renderingIndex = 0;
						yield return 1;
					}
				}
				transform.FindChild("btnItemFilter").GetComponent<BoxCollider>().enabled = true;
			}
		
			// The label, empty panel and slot are updated from the finished row list before
			// rendering is cleared and another rebuild may start.
			setGridContent();
			rendering = false;
			SceneController.GetInstance().ShowCommunicationAnimation(false);

			transform.FindChild("bgOwnNum").gameObject.SetActive(true);
			
			// The previous list may have been scrolled, so the scroll position and clip region go
			// back to their starting values.
			ResetPanel();
		}
		
		/// <summary>
		/// Puts the scroll panel back at its origin with zero clip offset. It sets NGUI's base clip
		/// region to a 640 by 648 area whose centre is 106 units below the panel origin.
		/// </summary>
		private void ResetPanel() {
			mScroll.transform.localPosition = Vector3.zero;
			mScroll.GetComponent<UIPanel>().clipOffset = Vector2.zero;
			mScroll.GetComponent<UIPanel>().baseClipRegion = new Vector4(0, -106, 640, 648);
		}
		
		/// <summary>
		/// Writes the label as shown rows, then the total of dishes plus ingredients in
		/// parentheses, then the inventory's _total_amount. For example, 12 ingredient rows, 20
		/// dishes, 12 ingredients and an amount of 30 give 12(32)/30. Because 32 exceeds 30, that
		/// case uses NGUI color tags to set the parenthesised total apart. The method then toggles
		/// the empty panel, hands the rows to the grid and places the slot.
		/// </summary>
		private void setGridContent() {
			if (BEDishDataManager.GetAllDishesOfPlayer(true).Count+ BEDishDataManager.GetAllPlayerIngredients(true).Count>BEInventoryManager.GetItemInventoryCount()._total_amount) {
				lblOwnNum.color = Color.white;
				lblOwnNum.text = string.Format("[1a8395]{0}[-][e60012]({1})[-][1a8395]/{2}[-]", itemGameobjectList.Count, BEDishDataManager.GetAllDishesOfPlayer(true).Count+ BEDishDataManager.GetAllPlayerIngredients(true).Count, BEInventoryManager.GetItemInventoryCount()._total_amount);
			}else {
				lblOwnNum.color = new Color (0.101960786f, 0.5137255f, 0.58431375f);
				lblOwnNum.text = string.Format("{0}({1})/{2}", itemGameobjectList.Count, BEDishDataManager.GetAllDishesOfPlayer(true).Count+ BEDishDataManager.GetAllPlayerIngredients(true).Count, BEInventoryManager.GetItemInventoryCount()._total_amount);
			}

			if (itemGameobjectList.Count > 0) {
				noItemPanel.SetActive(false);
			}else {
				noItemPanel.SetActive(true);
			}
			mGrid.GetComponent<GALDETRAGrid>().MChildren = itemGameobjectList;
			AddSlotItem();
		}
		
		/// <summary>
		/// Keeps a single ListItemSlot object 120 units below the last row, reusing the grid's
		/// child named slotItem so rebuilds do not add more. For example, a last row at y = -340
		/// puts the slot at y = -460. With no rows, any existing slot is left where it was.
		/// </summary>
		private void AddSlotItem()
		{
			if (itemGameobjectList.Count < 1) {
				return;
			}
			
			GameObject lastItem = itemGameobjectList[itemGameobjectList.Count -1];
			GameObject slotItem;
			if (mGrid.transform.FindChild ("slotItem") != null) {
				slotItem = mGrid.transform.FindChild ("slotItem").gameObject;
			} else {
			GameObject itemSlotPrefab = (GameObject)GameObject.Instantiate(Resources.Load("prefab/ListItemSlot"));
			slotItem = itemSlotPrefab;
			slotItem.name = "slotItem";
			slotItem.transform.parent = mGrid.transform;
			slotItem.transform.localScale = new Vector3(1, 1, 1);
			}
			slotItem.transform.localPosition = new Vector3(lastItem.transform.localPosition.x, lastItem.transform.localPosition.y - 120, 0);
		}


		/// <summary>
		/// Rebinds existing rows in place instead of recreating them. Each row's item child is
		/// destroyed and its click handler detached, then row i is bound to entry i of the
		/// equipment, dish and ingredient lists taken end to end. Rows past their combined length
		/// are removed and destroyed.
		/// </summary>
		IEnumerator RefreshItemList()
		{
			if (rendering)
				yield return true;
			rendering = true;

			List<BEEquipmentItem> equipmentItemList = new List<BEEquipmentItem>();
			List<BEDish> dishList = BEDishDataManager.GetAllDishesOfPlayer(true);
			List<BEDishedProducingIngredient> ingredientsList = BEDishDataManager.GetAllPlayerIngredients(true);
			
			for (int i = 0; i < itemGameobjectList.Count; i++) {
				GameObject itemComposeSingle = itemGameobjectList[i];
				GameObject.Destroy(itemComposeSingle.transform.FindChild("item").gameObject);
				ItemComposeSingle itemComposeSingleScript = itemComposeSingle.GetComponent<ItemComposeSingle>();
				itemComposeSingleScript.itemClickCallBack -= OnItemClickCallback;
				
				if (i < equipmentItemList.Count) {
					BEEquipmentItem playerItem = equipmentItemList[i];
					if (playerItem != null && playerItem.gainedNumber > 0) {
						itemComposeSingleScript.itemClickCallBack += OnItemClickCallback;
						itemComposeSingleScript.SetItemData(playerItem, ComposeListType.Inventry);
					}else {
						i --;
					}
				}else if (i < equipmentItemList.Count + dishList.Count) {
					BEDish dishItem = dishList[i - equipmentItemList.Count];
					if (dishItem != null && dishItem.gainedNumber > 0) {
						itemComposeSingleScript.itemClickCallBack += OnItemClickCallback;
						itemComposeSingleScript.SetItemData(dishItem, ComposeListType.Inventry);
					}else {
						i --;
					}
				}else if (i < equipmentItemList.Count + dishList.Count + ingredientsList.Count) {
					BEDishedProducingIngredient ingredientItem = ingredientsList[i - equipmentItemList.Count - dishList.Count];
					if (ingredientItem != null && ingredientItem.gainedNumber > 0) {
						itemComposeSingleScript.itemClickCallBack += OnItemClickCallback;
						itemComposeSingleScript.SetItemData(ingredientItem, ComposeListType.Inventry);
					}else {
						i --;
					}
				}else {
					itemGameobjectList.Remove(itemComposeSingle);
					GameObject.Destroy(itemComposeSingle);
				}
			}
			
			setGridContent();
			rendering = false;
			SceneController.GetInstance().ShowCommunicationAnimation(false);
		}
		
		public override void AddMoveEventHandler()
		{
			SceneController.GetInstance().onMoveInStart += ViewMoveInStart;
			SceneController.GetInstance().onMoveInComplete += ViewMoveInComplete;
		}
		
		public override void RemoveMoveEventHandler()
		{
			SceneController.GetInstance().onMoveInStart -= ViewMoveInStart;
			SceneController.GetInstance().onMoveInComplete -= ViewMoveInComplete;
		}

		/// <summary>
		/// The controller raises these events for every view it moves in, so each handler first
		/// checks that the moved object is this one.
		/// </summary>
		private void ViewMoveInStart(GameObject go) {
			if(gameObject != go) return;
			
			SceneController.GetInstance().SetMainBackgroundImageType(MainBackGroundImageType.CommonBg, false, 0);
			if (isFirstLaunch) {
				isFirstLaunch = false;
				SceneController.GetInstance().ShowCommunicationAnimation(true);
			}
		}
		
		private void ViewMoveInComplete(GameObject go) {
			if(gameObject != go) return;
			// Unsubscribing first means the list is built on the first completed move-in only;
			// later rebuilds come from the tab handlers.
			SceneController.GetInstance().onMoveInComplete -= ViewMoveInComplete;
			mScroll.GetComponent<UIScrollView>().enabled = true;
			StartCoroutine(InitializeItemList());
		}
	
		/// <summary>
		/// Destroys every row and empties the list. The slotItem object is not in the list, so it
		/// survives and is repositioned by the next AddSlotItem.
		/// </summary>
		public void ClearAllItems()
		{
			for (int i = 0; i < itemGameobjectList.Count; ++i) {
				GameObject itemTemp = itemGameobjectList[i];
				GameObject.Destroy (itemTemp);
			}
			itemGameobjectList.Clear();
		}
		
		/// <summary>
		/// Switches to ingredients. It hides the empty panel and springs the scroll back to the top
		/// when a SpringPanel is attached. It then swaps the tab styling, disabling this tab's
		/// collider so the selected tab cannot be pressed again, and rebuilds; InitializeItemList
		/// waits for any build still running.
		/// </summary>
		public void OnbtnMaterialFilterClicked()
		{
			noItemPanel.SetActive (false);
			if (mScroll.GetComponent<SpringPanel>() != null) {
				mScroll.GetComponent<SpringPanel>().target.y = 0f;
				mScroll.GetComponent<SpringPanel>().enabled=true;
			}

			itemType = ItemType.Ingredient;
			transform.FindChild("btnMaterialFilter").GetComponent<BoxCollider>().enabled = false;
			transform.FindChild("btnItemFilter").GetComponent<UISprite>().spriteName = "list_tab";
			transform.FindChild("btnItemFilter").GetComponent<UISprite>().MakePixelPerfect();
			transform.FindChild("btnItemFilter/buttonTitle").GetComponent<UILabel>().color = Color.white;
			transform.FindChild("btnMaterialFilter").GetComponent<UISprite>().spriteName = "list_tab_hover";
			transform.FindChild("btnMaterialFilter").GetComponent<UISprite>().MakePixelPerfect();
			transform.FindChild("btnMaterialFilter/buttonTitle").GetComponent<UILabel>().color = new Color(0.0f, 0.98431373f, 0.92549019f, 1.0f);
			StartCoroutine(InitializeItemList());
		}
		
		/// <summary>
		/// Mirror of OnbtnMaterialFilterClicked that selects dishes and restyles the tabs the other
		/// way.
		/// </summary>
		public void OnbtnItemFilterClicked()
		{
			noItemPanel.SetActive (false);
			if (mScroll.GetComponent<SpringPanel>() != null) {
				mScroll.GetComponent<SpringPanel>().target.y = 0f;
				mScroll.GetComponent<SpringPanel>().enabled=true;
			}

			itemType = ItemType.Dish;
			transform.FindChild("btnItemFilter").GetComponent<BoxCollider>().enabled = false;
			transform.FindChild("btnItemFilter").GetComponent<UISprite>().spriteName = "list_tab_hover";
			transform.FindChild("btnItemFilter").GetComponent<UISprite>().MakePixelPerfect();
			transform.FindChild("btnItemFilter/buttonTitle").GetComponent<UILabel>().color = new Color(0.0f, 0.98431373f, 0.92549019f, 1.0f);
			transform.FindChild("btnMaterialFilter").GetComponent<UISprite>().spriteName = "list_tab";
			transform.FindChild("btnMaterialFilter").GetComponent<UISprite>().MakePixelPerfect();
			transform.FindChild("btnMaterialFilter/buttonTitle").GetComponent<UILabel>().color = Color.white;
			StartCoroutine(InitializeItemList());
		}
		
		
		/// <summary>
		/// The clicked row's ListItem child named item supplies both the item type and the entity.
		/// Dish and Ingredient each get their own detail component, and every other type falls back
		/// to ItemSellDetail. layerCount is set to 1 here, while MaterialDetail.OnSellClicked sets
		/// 2.
		/// </summary>
		public void OnItemClickCallback(ItemComposeSingle itemComposeSingle)
		{
			ListItem itemComponent = itemComposeSingle.gameObject.transform.FindChild("item").gameObject.GetComponent<ListItem>();
			if (isForSell) {
				GameObject prefab = (GameObject)GameObject.Instantiate(Resources.Load("prefab/sellDetail"));

				BaseSellDetail detailComponent;
				
				string title = string.Empty;

				switch (itemComponent.itemType) {

				case ItemType.Dish:
					prefab.name = "dishSellDetail";
					detailComponent = prefab.AddComponent<DishSellDetail>();
					break;
				case ItemType.Ingredient:
					prefab.name = "ingredientSellDetail";
					detailComponent = prefab.AddComponent<IngredientSellDetail>();
					break;
				default:
					prefab.name = "itemSellDetail";
					detailComponent = prefab.AddComponent<ItemSellDetail>();
					break;
				}
				
				title = LanguageJP.ItemSell_Tile;
				detailComponent.SetValue(itemComponent.itemObject);
				detailComponent.layerCount = 1;
				SceneController.GetInstance().PushPrefabWithName(prefab, title, false);
			}else {
				return;
			}
		}
		
		/// <summary>
		/// Resynchronises the rows of one master id with current data. Matching entities are
		/// collected in data order, and each matching row in turn takes the next one. Once they run
		/// out, the remaining matching rows are removed. Example with rows A, B(m), C(m) and D, and
		/// one entity left for m: B is rebound, C is destroyed, and D moves up from -510 to -340.
		/// </summary>
		public void RefreshList(int masterId) {
		
			List<BEBusinessEntity> refreshItemList = new List<BEBusinessEntity>();
			List<GameObject> refreshItemGameobjectList = new List<GameObject>();
			
			if (itemType == ItemType.Dish) {
				List<BEDish> dishList = BEDishDataManager.GetAllDishesOfPlayer(true);
				for (int i=0; i<dishList.Count; i++) {
					if (dishList[i].masterId == masterId) {
						refreshItemList.Add(dishList[i]);
					}
				}
			}else {
				List<BEDishedProducingIngredient> ingredients = BEDishDataManager.GetAllPlayerIngredients(true);
				for (int i=0; i< ingredients.Count; i++) {
					if (ingredients[i].masterId == masterId) {
						refreshItemList.Add(ingredients[i]);
					}
				}
			}
			// A master id of 0 returns here, after the lookup, without touching any row.
			if (masterId == 0) {
				return;
			}
			
			// itemIndex ends each pass as the zero-based position of the last kept row; after the
			// first removal, every later row is moved to -itemIndex * 170 to close the gap.
			int itemIndex = -1;
			for (int i = 0; i < itemGameobjectList.Count; i ++) {
				GameObject itemComposeSingle = itemGameobjectList[i];
				ItemComposeSingle itemComposeSingleScript = itemComposeSingle.GetComponent<ItemComposeSingle>();
				
				if (masterId == itemComposeSingleScript.packageItem.masterId) {
					if (refreshItemList.Count > 0) {
						ItemComposeSingle singleItem = itemComposeSingle.GetComponent<ItemComposeSingle>();
						if (itemType == ItemType.Dish){
							BEDish dishItem = refreshItemList[0] as BEDish;
							singleItem.SetItemData(dishItem, ComposeListType.Inventry);

						}else {
							BEDishedProducingIngredient ingredientItem = refreshItemList[0] as BEDishedProducingIngredient;
							singleItem.SetItemData(ingredientItem, ComposeListType.Inventry);
						}
						refreshItemList.RemoveAt(0);
						
					itemIndex ++;
					}else {
						refreshItemGameobjectList.Add(itemComposeSingle);
					}
				}else {
					itemIndex ++;
				}

				if (refreshItemGameobjectList.Count != 0) {
					itemComposeSingle.transform.localPosition = new Vector3 (0, -itemIndex * 170, 0);
				}

			}
			for (int i = 0; i < refreshItemGameobjectList.Count; i ++) {
				itemGameobjectList.Remove(refreshItemGameobjectList[i]);
				GameObject.Destroy(refreshItemGameobjectList[i]);
			}
			
			// The label and slot only change when rows were removed.
			if (refreshItemGameobjectList.Count != 0) {
				setGridContent();
			}
			refreshItemGameobjectList.Clear();
		}
	}
}
