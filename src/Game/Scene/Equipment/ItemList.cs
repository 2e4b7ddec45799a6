/*
 * Lists the player's dishes or ingredients as scrollable rows, rebuilding or refreshing them as
 * the view moves in and the two filter tabs are pressed. Start creates the row list and subscribes
 * to the SceneController move events. The first move-in shows a loading animation, and its
 * completion runs InitializeItemList, which builds the rows in batches. Later move-ins run
 * RefreshItemList, which rebinds the existing rows to fresh data. The rendering flag,
 * itemGameobjectList and isFirstLaunch are shared by these coroutines and handlers. When isForSell
 * is set, a row click opens a sell dialog.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Game.BusinessEntities;
using Game.Scene.Common;
using Game.Scene.Materials;
using UnityEngine;

namespace Game.Scene.Equipment
{
	/// <summary>
	/// Item list.
	/// </summary>
	public class ItemList : MoveAble {

		/// <summary>
		/// The item gameobject list.
		/// </summary>
		private List<GameObject> itemGameobjectList;

		/// <summary>
		/// The m grid.
		/// </summary>
		public GameObject mGrid;

		/// <summary>
		/// The scroll view.
		/// </summary>
		public GameObject mScroll;

		/// <summary>
		/// The own number panel.
		/// </summary>
		public GameObject ownNumPanel;

		/// <summary>
		/// The own number.
		/// </summary>
		public UILabel lblOwnNum;

		/// <summary>
		/// The type of the item.
		/// </summary>
		public ItemType itemType;

		/// <summary>
		/// Is used for selling or not.
		/// </summary>
		public bool isForSell = false;

		/// <summary>
		/// No item tips.
		/// </summary>
		public GameObject noItemPanel = null;

		/// <summary>
		/// Rending.
		/// </summary>
		private bool rendering = false;

		/// <summary>
		/// True until the first ViewMoveInStart for this view: that first call only shows the
		/// loading animation, and every later one runs RefreshItemList.
		/// </summary>
		private bool isFirstLaunch = true;
		
		
		/// <summary>
		/// Start this instance.
		/// </summary>
		private void Start()
		{
			rendering = false;
			SceneController.GetInstance().SetHeaderStyle(HeaderStyle.NormalStyle);
			
			// Must exist before ClearAllItems runs, which happens in both OnDestroy and
			// InitializeItemList.
			this.itemGameobjectList = new List<GameObject>();
			
			// The item (dish) tab starts highlighted: hover sprite plus the cyan title colour also
			// used by the filter handlers.
			transform.FindChild("btnItemFilter").GetComponent<UISprite>().spriteName = "list_tab_hover";
			transform.FindChild("btnItemFilter").GetComponent<UISprite>().MakePixelPerfect();
			transform.FindChild("btnItemFilter/buttonTitle").GetComponent<UILabel>().color = new Color(0f,0.9843137f,0.9254902f);
			this.AddMoveEventHandler();
		}
		
		private void OnDestroy()
		{
			this.ClearAllItems();
			
			// Unsubscribing needs SceneController.GetInstance(), so it is skipped when no shared
			// instance exists. The rows are destroyed either way.
			if (SceneController.sharedInstance == null)
			{
				return;
			}
			
			this.RemoveMoveEventHandler();
		}
		
		/// <summary>
		/// Initializes the item list.
		/// </summary>
		private IEnumerator InitializeItemList()
		{
			// rendering marks a build in progress; it is set here and cleared once the rows are
			// placed. A second build waits for it.
			while (true == this.rendering)
			{
				yield return true;
			}
			this.rendering = true;
			
			// Each build starts from nothing, so rows from the previous item type are destroyed
			// first.
			this.ClearAllItems();
			int index = 0; 
			int renderingIndex = 0;
			// The count background stays hidden until the build completes and setGridContent has
			// filled the label.
			transform.FindChild("bgOwnNum").gameObject.SetActive(false);
			
			if (this.itemType == ItemType.Dish)
			{
				// The item tab's own collider was already disabled by OnbtnItemFilterClicked.
				// Disabling the material tab too blocks any type switch while this build runs,
				// until it is re-enabled after the loop.
				transform.FindChild("btnMaterialFilter").GetComponent<BoxCollider>().enabled = false;
				List<BEDish> dishList = BEDishDataManager.GetAllDishesOfPlayer(true);
				for(int i = 0; i < dishList.Count;i++){
					BEDish dishItem = dishList[i];
					if (dishItem != null) {
						// Rows stack downward 170 units apart: index 0 sits at y=0 and index 3 at
						// y=-510. index counts only non-null entries, so skipped nulls leave no
						// gaps.
						GameObject itemComposeSingle = InstantiateUtil.InstantiateObject("itemComposeSingle" + index, "prefab/itemComposeSingle", new Vector3( 0, - index * 170, 0), Vector3.one, mGrid.transform, false);
						index ++;
						ItemComposeSingle itemComposeSingleScript = itemComposeSingle.GetComponent<ItemComposeSingle>();
						itemComposeSingleScript.itemClickCallBack += new ItemComposeSingle.ItemClickCallback(this.OnItemClickCallback);
						itemComposeSingleScript.SetItemData(dishItem, ComposeListType.Inventry);
						this.itemGameobjectList.Add(itemComposeSingle);
					}

					renderingIndex ++;
					
					// renderingIndex counts every entry, nulls included, and yields a frame after
					// each 30. With 75 entries it yields after the 30th and 60th.
					if (renderingIndex > 29) {
						renderingIndex = 0;
						// Just like coroutine but may be terrible to UI
						yield return 1;
					}
				}
				transform.FindChild("btnMaterialFilter").GetComponent<BoxCollider>().enabled = true;
			}
			else
			{
				transform.FindChild("btnItemFilter").GetComponent<BoxCollider>().enabled = false;
				List<BEDishedProducingIngredient> ingredientsList = BEDishDataManager.GetAllPlayerIngredients(true);
				for(int i = 0; i < ingredientsList.Count;i++)
				{
					BEDishedProducingIngredient ingredientItem = ingredientsList[i];
					if (ingredientItem != null)
					{
						GameObject itemComposeSingle = InstantiateUtil.InstantiateObject("itemComposeSingle" + index, "prefab/itemComposeSingle", new Vector3(0, -index * 170, 0), Vector3.one, mGrid.transform, false);
						index++;
						ItemComposeSingle itemComposeSingleScript = itemComposeSingle.GetComponent<ItemComposeSingle>();
						itemComposeSingleScript.itemClickCallBack += new ItemComposeSingle.ItemClickCallback(this.OnItemClickCallback);
						itemComposeSingleScript.SetItemData(ingredientItem, ComposeListType.Inventry);
						this.itemGameobjectList.Add(itemComposeSingle);
					}

					renderingIndex ++;
					
					if (renderingIndex > 29) {
						renderingIndex = 0;
						// Just like coroutine but may be terrible to UI
						yield return 1;
					}
				}
				transform.FindChild("btnItemFilter").GetComponent<BoxCollider>().enabled = true;
			}
			
			// Runs only after every row exists, because it shows the empty panel, fills the count
			// label and places the trailing slot item from the final list.
			this.setGridContent();
			
			this.rendering = false;
			transform.FindChild("bgOwnNum").gameObject.SetActive(true);
			// Hides the loading animation that ViewMoveInStart showed on the first move-in.
			SceneController.GetInstance().ShowCommunicationAnimation(false);
		}

		private void setGridContent()
		{
			// The "no items" panel shows only when no rows were built.
			if (this.itemGameobjectList.Count > 0) {
				noItemPanel.SetActive(false);
			} else {
				noItemPanel.SetActive(true);
			}
			
			// Compares the combined number of dishes and ingredients with the inventory capacity.
			// With 12 rows shown, 40 dishes, 25 ingredients and a capacity of 60, the label reads
			// "12(65)/60", with 65 in red.
			if (BEDishDataManager.GetAllDishesOfPlayer(true).Count+ BEDishDataManager.GetAllPlayerIngredients(true).Count > BEInventoryManager.GetItemInventoryCount()._total_amount)
			{
				// White leaves the embedded NGUI colour codes to set the colours: [1a8395] for the
				// counts and [e60012] for the total.
				lblOwnNum.color = Color.white;
				lblOwnNum.text = String.Format("[1a8395]{0}[-][e60012]({1})[-][1a8395]/{2}[-]", this.itemGameobjectList.Count, BEDishDataManager.GetAllDishesOfPlayer(true).Count + BEDishDataManager.GetAllPlayerIngredients(true).Count, BEInventoryManager.GetItemInventoryCount()._total_amount);
			}else{
				// The same colour as the [1a8395] code in the over-capacity text, applied to the
				// whole plain label.
				lblOwnNum.color = new Color(0.10196078f, 0.5137255f, 0.58431375f); 
				lblOwnNum.text = String.Format("{0}({1})/{2}", this.itemGameobjectList.Count, BEDishDataManager.GetAllDishesOfPlayer(true).Count +BEDishDataManager.GetAllPlayerIngredients(true).Count, BEInventoryManager.GetItemInventoryCount()._total_amount); 
			}
			
			this.mGrid.GetComponent<GALDETRAGrid>().MChildren = itemGameobjectList;

			// Add a slot item
			AddSlotItem();
		}

		/// <summary>
		/// Places a trailing ListItemSlot object below the last row. It is a child of mGrid but not
		/// in itemGameobjectList, so ClearAllItems leaves it alone.
		/// </summary>
		private void AddSlotItem()
		{
			if (itemGameobjectList.Count < 1) {
				return;
			}
			GameObject lastItem = itemGameobjectList [itemGameobjectList.Count - 1];

			GameObject slotItem = null;
			// Reuses an existing "slotItem" child, so repeated calls move one slot instead of
			// adding copies.
			if (mGrid.transform.FindChild("slotItem") != null) {
				slotItem = mGrid.transform.FindChild ("slotItem").gameObject;
			} else {
				slotItem = (GameObject)GameObject.Instantiate (Resources.Load ("prefab/ListItemSlot"));
				slotItem.name = "slotItem";
				slotItem.transform.parent = mGrid.transform;
				slotItem.transform.localScale = new Vector3 (1f, 1f, 1f);
			}
			// The slot sits 120 units below the last row: with the last row at y=-510 it goes to
			// y=-630.
			slotItem.transform.localPosition = new Vector3 (
				lastItem.transform.localPosition.x, 
				lastItem.transform.localPosition.y - 120f, 
				0f);
		}
		
		/// <summary>
		/// Refreshs the item list.
		/// </summary>
		private IEnumerator RefreshItemList()
		{
			// If a build is running, this waits one frame and then takes the flag.
			if (true == this.rendering)
			{
				yield return true;
			}
			this.rendering = true;
			
			if (this.itemType == ItemType.Dish)
			{
				List <BEDish> dishList = BEDishDataManager.GetAllDishesOfPlayer(true);
				int skipped = 0;
				for(int i = 0; i < itemGameobjectList.Count; i ++)
				{
					GameObject itemComposeSingle = (GameObject)itemGameobjectList[i];

					// SetItemData creates a new "item" child each time it is called, so the old
					// one is destroyed before rebinding.
					GameObject.Destroy(itemComposeSingle.transform.FindChild("item").gameObject);
					ItemComposeSingle itemComposeSingleScript = itemComposeSingle.GetComponent<ItemComposeSingle>();
					// Removing before the possible re-add keeps each row subscribed at most once.
					itemComposeSingleScript.itemClickCallBack -= new ItemComposeSingle.ItemClickCallback(this.OnItemClickCallback);
					// Row i shows entry i+skipped. An entry that is null or has gainedNumber 0
					// bumps skipped, and i-- retries the same row with the next entry. Example
					// with entries [A(2), B(0), C(1)] and three rows: row 0 gets A, B is skipped,
					// row 1 gets C. Row 2 has no entry left and is removed.
					if (i + skipped < dishList.Count)
					{
						BEDish dishItem = dishList[i + skipped];
						if (dishItem != null  && dishItem.gainedNumber > 0)
						{
							itemComposeSingleScript.itemClickCallBack += new ItemComposeSingle.ItemClickCallback(this.OnItemClickCallback);
							itemComposeSingleScript.SetItemData(dishItem, ComposeListType.Inventry);
						}
						else
						{
							skipped++;
							i--;
						}
					}
					else
					{
						// Rows with no remaining entry are removed and destroyed. i-- offsets the
						// loop's increment, so the next row, which has shifted into slot i, is not
						// skipped. This pass never creates rows.
						itemGameobjectList.Remove(itemComposeSingle);
						GameObject.Destroy(itemComposeSingle);
						i--;
					}
				}
			}
			else
			{
				// Same rebinding and skipping as the dish branch, applied to ingredients.
				List<BEDishedProducingIngredient> ingredientsList = BEDishDataManager.GetAllPlayerIngredients(true);
				int skipped = 0;
				for(int i = 0; i < itemGameobjectList.Count; i ++)
				{
					GameObject itemComposeSingle=(GameObject) itemGameobjectList[i];
					
					GameObject.Destroy(itemComposeSingle.transform.FindChild("item").gameObject);
					ItemComposeSingle itemComposeSingleScript = itemComposeSingle.GetComponent<ItemComposeSingle>();
					itemComposeSingleScript.itemClickCallBack -= new ItemComposeSingle.ItemClickCallback(this.OnItemClickCallback);
					if (i + skipped < ingredientsList.Count) {
						BEDishedProducingIngredient ingredientItem = ingredientsList [i + skipped];
						if (ingredientItem != null  && ingredientItem.gainedNumber > 0) {
							itemComposeSingleScript.itemClickCallBack += new ItemComposeSingle.ItemClickCallback (this.OnItemClickCallback);
							itemComposeSingleScript.SetItemData (ingredientItem, ComposeListType.Inventry);
						} else {
							skipped++;
							i--;
						}
					} else {
						itemGameobjectList.Remove(itemComposeSingle);
						GameObject.Destroy(itemComposeSingle);
						i--;
					}
				}
			}
			
			// The flag is cleared before setGridContent, which updates the empty panel, count
			// label and slot position for the shrunken list.
			this.rendering = false;
			this.setGridContent();
		}

		#region Move / Sales event handler control
		
		/// <summary>
		/// Adds the move event handler.
		/// </summary>
		public override void AddMoveEventHandler()
		{
			// These events fire for any view moving in; both handlers filter for this view's
			// GameObject.
			SceneController.GetInstance().onMoveInStart += this.ViewMoveInStart;
			SceneController.GetInstance().onMoveInComplete += this.ViewMoveInComplete;
		}
		
		/// <summary>
		/// Removes the move event handler.
		/// </summary>
		public override void RemoveMoveEventHandler()
		{
			SceneController.GetInstance().onMoveInStart -= this.ViewMoveInStart;
			SceneController.GetInstance().onMoveInComplete -= this.ViewMoveInComplete;
		}
		
		/// <summary>
		/// Views the move in start.
		/// </summary>
		/// <param name="go">Go.</param>
		private void ViewMoveInStart(GameObject go)
		{
			if (go != this.gameObject)
			{
				return;
			}

			// Resets the shared background each time this view moves in.
			SceneController.GetInstance().SetMainBackgroundImageType(MainBackGroundImageType.CommonBg, false, 0);

			if (isFirstLaunch) {
				isFirstLaunch = false;
				SceneController.GetInstance().ShowCommunicationAnimation(true);
			} else {			
				StartCoroutine(this.RefreshItemList());
			}
		}	
		
		/// <summary>
		/// Views the move in complete.
		/// </summary>
		/// <param name="go">Go.</param>
		private void ViewMoveInComplete(GameObject go)
		{
			if (go != this.gameObject)
			{
				return;
			}

			// The handler unsubscribes itself, so only the first completed move-in runs the full
			// build. RemoveMoveEventHandler removing it again is harmless.
			SceneController.GetInstance().onMoveInComplete -= this.ViewMoveInComplete;
			// init the scroll view item
			mScroll.GetComponent<UIScrollView>().enabled = true;
			StartCoroutine(this.InitializeItemList());
		}

		#endregion

		#region item list view controls
		
		/// <summary>
		/// Clears all items.
		/// </summary>
		public void ClearAllItems()
		{
			// Destroys only the listed rows; the slot item under mGrid stays.
			for(int i = 0; i < itemGameobjectList.Count; i ++)
			{
				GameObject itemPackage = (GameObject)itemGameobjectList[i];
				GameObject.Destroy(itemPackage);
			}
			itemGameobjectList.Clear();
		}
		
		/// <summary>
		/// Raises the item click call back event.
		/// </summary>
		/// <param name="itemComposeSingle">Item compose single.</param>
		public void OnItemClickCallback(ItemComposeSingle itemComposeSingle)
		{
			// Reads the ListItem from the "item" child that ItemComposeSingle.SetItemData creates.
			ListItem item = itemComposeSingle.gameObject.transform.FindChild("item").gameObject.GetComponent<ListItem>();
			// Outside sell mode, a click does nothing here.
			if (this.isForSell)
			{
				GameObject dialog = (GameObject)GameObject.Instantiate(Resources.Load ("prefab/sellDetail"));
				BaseSellDetail dlg;
				string title = string.Empty;
				// The dialog component is chosen from the clicked ListItem's itemType. The title
				// is ItemSell_Tile for every type.
				switch (item.itemType) 
				{
				case ItemType.Dish:
					dialog.name = "dishSellDetail";
					dlg = dialog.AddComponent<DishSellDetail>();
					break;
				case ItemType.Ingredient:
					dialog.name = "ingredientSellDetail";
					dlg = dialog.AddComponent<IngredientSellDetail>();
					break;
				default:
					dialog.name = "itemSellDetail";
					dlg = dialog.AddComponent<ItemSellDetail>();
					break;
				}
				title = Language.LanguageJP.ItemSell_Tile;
				dlg.SetValue(item.itemObject);
				dlg.layerCount = 1;
				SceneController.GetInstance().PushPrefabWithName(dialog,title,false);
			}
		}
		
		/// <summary>
		/// Raises the button material filter clicked event.
		/// </summary>
		public void OnbtnMaterialFilterClicked() 
		{
			// Resets the scroll spring to the top, when a SpringPanel exists, before the list is
			// rebuilt.
			if (mScroll.GetComponent<SpringPanel>() != null)
			{
				mScroll.GetComponent<SpringPanel>().target.y = 0f;
				mScroll.GetComponent<SpringPanel>().enabled = true;
			}
			
			itemType = ItemType.Ingredient;
			// The pressed tab's collider stays disabled. It is re-enabled only by the other tab's
			// build.
			transform.FindChild("btnMaterialFilter").GetComponent<BoxCollider>().enabled = false;
			transform.FindChild("btnItemFilter").GetComponent<UISprite>().spriteName = "list_tab";
			transform.FindChild("btnItemFilter").GetComponent<UISprite>().MakePixelPerfect();
			transform.FindChild("btnItemFilter/buttonTitle").GetComponent<UILabel>().color = Color.white;
			transform.FindChild("btnMaterialFilter").GetComponent<UISprite>().spriteName = "list_tab_hover";
			transform.FindChild("btnMaterialFilter").GetComponent<UISprite>().MakePixelPerfect();
			transform.FindChild("btnMaterialFilter/buttonTitle").GetComponent<UILabel>().color = new Color(0f,0.9843137f,0.9254902f);
			// Rebuilds from scratch for the new type.
			StartCoroutine(this.InitializeItemList());	
		}
		
		/// <summary>
		/// Raises the button item filter clicked event.
		/// </summary>
		public void OnbtnItemFilterClicked()
		{
			// Mirror of the material handler: resets the scroll, switches to dishes and swaps the
			// tab styling.
			if (mScroll.GetComponent<SpringPanel>() != null)
			{
				mScroll.GetComponent<SpringPanel>().target.y = 0f;
				mScroll.GetComponent<SpringPanel>().enabled = true;
			}
			
			itemType = ItemType.Dish;
			transform.FindChild("btnItemFilter").GetComponent<BoxCollider>().enabled = false;
			transform.FindChild("btnItemFilter").GetComponent<UISprite>().spriteName = "list_tab_hover";
			transform.FindChild("btnItemFilter").GetComponent<UISprite>().MakePixelPerfect();
			transform.FindChild("btnItemFilter/buttonTitle").GetComponent<UILabel>().color = new Color(0f,0.9843137f,0.9254902f);
			transform.FindChild("btnMaterialFilter").GetComponent<UISprite>().spriteName = "list_tab";
			transform.FindChild("btnMaterialFilter").GetComponent<UISprite>().MakePixelPerfect();
			transform.FindChild("btnMaterialFilter/buttonTitle").GetComponent<UILabel>().color = Color.white;
			StartCoroutine(this.InitializeItemList());			
		}
		
		#endregion
	}
}
