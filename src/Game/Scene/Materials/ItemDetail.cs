/*
 * Shows one owned item: SetValue instantiates a ListItem icon under itemPanel and fills the name,
 * description and owned count, reading the count through a cast chosen by itemType. OnSellClicked
 * opens the sell dialog and title matching the same itemType. itemType must be set before SetValue
 * is called.
 */
using UnityEngine;
using Game.BusinessEntities;
using Game.Scene.Common;

namespace Game.Scene.Materials
{
	public class ItemDetail : BaseDetail 
	{
		[HideInInspector]
		public ItemType itemType;
		
		// Use this for initialization
		public void Start () 
		{
			;
		}
		
		public override void SetValue(BEBusinessEntity itemObject) {
			base.SetValue(itemObject);
			GameObject listItem = (GameObject)GameObject.Instantiate(Resources.Load("prefab/ListItem"));

			string destroyName = string.Empty;
			int item_count = 0;
			// itemType must match the runtime type of itemObject, because the as-cast result is
			// dereferenced directly. Unknown types fall back to the equipment cast.
			switch (this.itemType) {
			case ItemType.Items:
				destroyName = "item";
				item_count = (itemObject as BEEquipmentItem).gainedNumber;
				break;
			case ItemType.Dish:
				destroyName = "dish";
				item_count = (itemObject as BEDish).gainedNumber;
				break;
			case ItemType.Ingredient:
				destroyName = "ingredient";
				item_count = (itemObject as BEDishedProducingIngredient).gainedNumber;
				break;
			default:
				destroyName = "item";
				item_count = (itemObject as BEEquipmentItem).gainedNumber;
				break;
			}
			// A dish with id 42 yields the name "dish_42".
			listItem.name = string.Format("{0}_{1}", destroyName, itemObject.id);
			listItem.transform.parent = itemPanel.transform;
			listItem.transform.localScale = new Vector3(1f, 1f, 1f);
			listItem.transform.localPosition = new Vector3(-221.75f, 128, 0f);

			ListItem item = (ListItem)listItem.GetComponent<ListItem>();
			item.SetItemData(itemObject, itemType, SortType.Default);
			item.ShowItemSimpleInfo();
			// The icon is display-only in this view.
			item.allowClick = false;
			this.itemObject = itemObject;

			txtName.text = itemObject.name;
			txtDescription.text = itemObject.description;
			txtOwnNum.text = item_count.ToString();
		}
		
		public override void OnSellClicked (GameObject button)
		{
			// alert dialog push to stack
			GameObject dialog = (GameObject)GameObject.Instantiate(Resources.Load("prefab/sellDetail"));
			BaseSellDetail dlg;
			string title = string.Empty;

			// Unlike ItemList, each type gets its own title. Unknown types use the equipment
			// dialog.
			switch (this.itemType) 
			{
			case ItemType.Items:
				dialog.name = "itemSellDetail";
				dlg = dialog.AddComponent<ItemSellDetail>();
				title = Language.LanguageJP.ItemSell_Tile;
				break;
			case ItemType.Dish:
				dialog.name = "dishSellDetail";
				dlg = dialog.AddComponent<DishSellDetail>();
				title = Language.LanguageJP.CuisineSell_Title;
				break;
			case ItemType.Ingredient:
				dialog.name = "ingredientSellDetail";
				dlg = dialog.AddComponent<IngredientSellDetail>();	
				title = Language.LanguageJP.IngredientSell_Tile;
				break;
			default:
				dialog.name = "itemSellDetail";
				dlg = dialog.AddComponent<ItemSellDetail>();
				title = Language.LanguageJP.ItemSell_Tile;
				break;
			}

			dlg.SetValue(this.itemObject);
			// The sell dialog is pushed with layerCount 2, whereas ItemList's direct path uses 1.
			dlg.layerCount = 2;
			SceneController.GetInstance().PushPrefabWithName(dialog,title,false);
		}
	}
}
