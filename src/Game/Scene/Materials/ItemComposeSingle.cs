using UnityEngine;
using Game.BusinessEntities;
using Game.Scene.Common;

namespace Game.Scene.Materials
{
	/// <summary>
	/// Item compose single.
	/// </summary>
	public class ItemComposeSingle : MonoBehaviour {

		/// <summary>
		/// The name of the item.
		/// </summary>
		public UILabel txtName;

		/// <summary>
		/// The description of the item.
		/// </summary>
		public UILabel txtDescription;

		/// <summary>
		/// The number of the item.
		/// </summary>
		public UILabel txtItemCount;

		/// <summary>
		/// The flag.
		/// </summary>
		public GameObject flag;

		/// <summary>
		/// The background.
		/// </summary>
		public GameObject background;

		/// <summary>
		/// The item separator.
		/// </summary>
		public GameObject itemSeparator;

		[HideInInspector]
		/// <summary>
		/// The package item.
		/// </summary>
		public BEBusinessEntity packageItem;

		/// <summary>
		/// for call back
		/// </summary>
		public delegate void ItemClickCallback(ItemComposeSingle itemComposeSingle);

		/// <summary>
		/// The item click call back.
		/// </summary>
		[HideInInspector]
		public ItemComposeSingle.ItemClickCallback itemClickCallBack;

		private ComposeListType composeListType;

		/// <summary>
		/// Start this instance.
		/// </summary>
		public void Start()
		{
			;
		}

		/// <summary>
		/// Sets the item data.
		/// </summary>
		/// <param name="packageItem">Package item.</param>
		/// <param name="packageItemType">Package item type.</param>
		public void SetItemData(BEBusinessEntity packageItem, ComposeListType packageItemType)
		{
			// Kept so the click callback's receiver can read which entity this row shows.
			this.packageItem = packageItem;
			composeListType = packageItemType;
			// Package rows hide the background and flag; every other list type shows both.
			if (packageItemType == ComposeListType.Package) {
				background.SetActive(false);
				flag.SetActive(false);
			} else {
				background.SetActive(true);
				flag.SetActive(true);
			}
				
			// A null entity blanks the row with count "0" and builds no icon child.
			if (packageItem == null) {
				txtItemCount.text = "0";
				txtName.text = string.Empty;
				txtDescription.text = string.Empty;
			} else {

				ItemType itemType = ItemType.Default;
				string item_count = string.Empty;
				string destroyName = string.Empty;
				// The count comes from gainedNumber of the concrete type; any other entity type
				// leaves the count empty and the icon type Default.
				if (packageItem is BEEquipmentItem) {
					itemType = ItemType.Items;
					item_count = (packageItem as BEEquipmentItem).gainedNumber.ToString();
				} else if (packageItem is BEDish) {
					itemType = ItemType.Dish;
					item_count = (packageItem as BEDish).gainedNumber.ToString();
				} else if (packageItem is BEDishedProducingIngredient) {
					itemType = ItemType.Ingredient;
					item_count = (packageItem as BEDishedProducingIngredient).gainedNumber.ToString();
				}
				// The icon child is named "item"; ItemList finds it by this name on click and on
				// refresh, so renaming it breaks both.
				destroyName = "item";
				txtItemCount.text = item_count;
				txtName.text = packageItem.name ;
				txtDescription.text = packageItem.description ;

				GameObject listItem = (GameObject)GameObject.Instantiate(Resources.Load("prefab/ListItem"));
				listItem.name = string.Format("{0}", destroyName);
				listItem.transform.parent = this.transform;
				listItem.transform.localScale = new Vector3(1f, 1f, 1f);
				listItem.transform.localPosition = new Vector3(-222f, -8f, 0f);
				// Drag and collider are removed so the icon neither scrolls the list nor takes the
				// tap; the row itself handles clicks through OnItemClick.
				DestroyObject(listItem.GetComponent<UIDragScrollView>());
				DestroyObject(listItem.GetComponent<BoxCollider>());
				ListItem item = (ListItem)listItem.GetComponent<ListItem>();
				item.SetItemData(packageItem, itemType, SortType.Level);
				item.ShowItemSimpleInfo();
				item.isSelected = false;
				item.allowClick = false;
				item.GetComponent<BoxCollider>().enabled = false;
			}
		}		

		/// <summary>
		/// Sets the background visible.
		/// </summary>
		/// <param name="visible">If set to <c>true</c> visible.</param>
		public void SetBackgroundVisible(bool visible)
		{
			background.SetActive(visible);
		}

		/// <summary>
		/// Raises the item click event.
		/// </summary>
		/// <param name="item">Item.</param>
		public void OnItemClick(ListItem item)
		{
			// The ListItem argument is not used; every click goes through the same path.
			OnClicked();
		}

		/// <summary>
		/// Raises the clicked event.
		/// </summary>
		public void OnClicked()
		{
			// play click sounds
			CriAtomSourceCreator se = new CriAtomSourceCreator();
			// The click sound plays even when no callback is attached.
			se.CreateSE("SE_010001");
			
			if (this.itemClickCallBack != null)
				this.itemClickCallBack(this);
		}
	}

}
