/*
 * Shows a sell screen for one of the player's dishes. SetValue loads the player's record, fills
 * the item card and sets up the quantity slider, and the prev/next buttons step through the
 * player's dish list. Selling runs in stages: OnSellClicked opens a confirmation popup,
 * onSellCofirmCallback attaches a BELDishSellLogic component for the sale, OnSellCallback removes
 * it and shows the result, and ResultPopupCallback pops this screen and refreshes the sell list.
 * Each stage that needs the chosen quantity parses it from txtSelectedCount, so that text must
 * hold an integer.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Game.BusinessEntities;
using Game.Scene.Common;
using Game.Scene.Equipment;
using Game.Scene.Quest;

namespace Game.Scene.Materials
{
	public class DishSellDetail : BaseSellDetail {
		[HideInInspector]
		public BEBusinessEntity currentItem;
		
		public void Start()
		{
			base.Start ();
			SceneController.GetInstance().SetMainBackgroundImageType(MainBackGroundImageType.CommonBg, false, 0);
		}
		
		public override void SetValue (BEBusinessEntity itemObject) 
		{
			// Swaps the passed entity for the player's own record with the same id, so the counts
			// shown come from that record.
			itemObject = BEDishDataManager.GetPlayerDishOfId(itemObject.id);
			currentItem = itemObject;
			base.SetValue (itemObject);
			BEDish obj = itemObject as BEDish;
			// Caps the owned count at BEDish.STACK_LIMIT by writing into the record itself; the
			// capped value drives the slider and both labels below.
			obj.gainedNumber = Mathf.Min(obj.gainedNumber, BEDish.STACK_LIMIT);

			this.item.gameObject.name = string.Format ("item_{0}", obj.id);
			ListItem listItem = this.item.GetComponent<ListItem> ();
			listItem.SetItemData (itemObject, ItemType.Dish, SortType.Default);
			listItem.ShowItemSimpleInfo ();
			listItem.allowClick = false;

			// One slider step per owned dish, e.g. 5 owned gives 5 steps and a maximum label of 5.
			this.slider.numberOfSteps = obj.gainedNumber;
			string s = obj.gainedNumber.ToString();
			this.txtOwnNum.text = s;
			this.sliderMaxNum.text = s;
			
			this.txtSelectedCount.text = "1";
			// A single dish leaves nothing to choose, so the slider is pinned at its end and
			// disabled; otherwise it starts at 0 while the count text still reads 1.
			if(obj.gainedNumber == 1) {
				slider.value = 1f;
				slider.enabled = false;
			} else {
				this.slider.enabled = true;
				this.slider.value = 0f;
			}
		}

		public override void OnSellClicked (GameObject button)
		{
			int number = int.Parse(this.txtSelectedCount.text);
			// Total is count times unit price, e.g. 3 dishes at 120 give 360, shown
			// comma-separated in the popup.
			int sellPrice = number * ((this.itemObject as BEDish).price);
			GameObject ob = (GameObject)Instantiate(Resources.Load("prefab/ItemSellConfirm"));
			ob.name = "sellConfirm";
			ItemSellConfirm popUp = ob.GetComponent<ItemSellConfirm>();
			popUp.txtTitle.text = Game.Language.LanguageJP.ItemSell_Tile;
			popUp.txtSellPrice.text = TextFormatter.CommaSeperatedNumberFromInt(sellPrice);
			popUp.confirmMsg.text = string.Format( Game.Language.LanguageJP.ItemSellConfirm, txtName.text, number);
			popUp.clickEvent = onSellCofirmCallback;
			SceneController.GetInstance().PushInWindowPopup(ob, new Vector3(0, 0, 0), new Vector3(1f, 1f, 1f), null, false);
		}

		public void onSellCofirmCallback(PopupButtonType buttonType)
		{
			SceneController.GetInstance().ClosePopup(false);
			if(buttonType == PopupButtonType.ButtonTypeConfirm){
				// The sale goes through a component added to this object, and launch is set only
				// after the id, count and callback are in place.
				BELDishSellLogic logic = this.gameObject.AddComponent<BELDishSellLogic>();
				logic.player_dish_id = itemObject.id;
				logic.sell_count = int.Parse(this.txtSelectedCount.text);
				logic.functionDel = OnSellCallback;
				logic.launch = true;
			}
		}

		public void OnSellCallback(bool succeed, object obj)
		{
			BELDishSellLogic logic = gameObject.GetComponent<BELDishSellLogic>();
			if( logic != null){
				// Removes the finished sale component; on failure nothing else happens and this
				// screen stays open.
				DestroyObject(logic);
			}
			string msg = string.Empty;
			if(succeed){
				msg = string.Format(Game.Language.LanguageJP.ItemSellResult, obj.ToString());
				SceneController.GetInstance().UpdatePlayerData();
				SceneController.GetInstance().ShowMessagePopup( 1, Game.Language.LanguageJP.ItemSell_Tile , msg , ResultPopupCallback, null, false);
			}
		}
		
		public void ResultPopupCallback(PopupButtonType buttonType)
		{
			// Pops one prefab and refreshes the ItemSellList on the returned object, using the
			// masterId of the dish that was sold.
			GameObject scene = SceneController.GetInstance().PopPrefab(1);
			scene.GetComponent<ItemSellList>().RefreshList(currentItem.masterId);
		}
		
		public override void OnBtnPrevClicked (GameObject button)
		{
			// Moves to the previous dish using currentIndex; nothing happens at the first entry or
			// when the list is null or empty.
			List<BEDish> dishes = BEDishDataManager.GetAllDishesOfPlayer(true);
			if(dishes != null && dishes.Count > 0)
			{
				if(currentIndex > 0)
					this.SetValue(dishes[currentIndex-1]);
			}
		}
		
		public override void OnBtnNextClicked (GameObject button)
		{
			List<BEDish> dishes = BEDishDataManager.GetAllDishesOfPlayer(true);
			if(dishes != null && dishes.Count > 0)
			{
				// Stops at the last entry, so currentIndex + 1 never runs past the list.
				if(currentIndex < dishes.Count-1)
					this.SetValue(dishes[currentIndex+1]);
			}
		}
		
		public override void OnDragSlider()
		{
			base.OnDragSlider ();
			int number = int.Parse(this.txtSelectedCount.text);
			// The live price here is plain digits, unlike the comma-separated total in the
			// confirmation popup.
			this.txtSellPrice.text = string.Format("{0}", number * ((this.itemObject as BEDish).price));
		}

	}
}
