/*
 * Shows a sell screen for one of the player's ingredients, with the same flow as the dish screen.
 * SetValue loads the player's ingredient record, fills the item card and configures the quantity
 * slider, while the prev/next buttons walk the player's ingredient list by currentIndex. A sale
 * moves from OnSellClicked's confirmation popup to onSellCofirmCallback, which attaches a
 * BELSellIngredientLogic component, then to OnSellCallback, which removes it and shows the result,
 * and finally to ResultPopupCallback, which pops this screen and refreshes the list. The quantity
 * is parsed from txtSelectedCount at each step.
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
	public class IngredientSellDetail : BaseSellDetail {
		[HideInInspector]
		public BEBusinessEntity currentItem;

		public void Start()
		{
			base.Start ();
		}
		
		public override void SetValue (BEBusinessEntity itemObject) 
		{
			// Replaces the passed entity with the player's ingredient record that has the same id.
			itemObject = BEDishDataManager.GetPlayerIngredientsOfId(itemObject.id);
			currentItem = itemObject;
			base.SetValue (itemObject);
			// Reads the ingredient back from this.itemObject after base.SetValue, not from the
			// parameter, then caps its count with the dish stack limit, BEDish.STACK_LIMIT.
			BEDishedProducingIngredient obj = this.itemObject as BEDishedProducingIngredient;
			this.item.gameObject.name = string.Format ("item_{0}", obj.id);
			obj.gainedNumber = Mathf.Min(obj.gainedNumber, BEDish.STACK_LIMIT);

			ListItem listItem = this.item.GetComponent<ListItem> ();
			listItem.SetItemData (itemObject, ItemType.Ingredient, SortType.Default);
			listItem.ShowItemSimpleInfo ();
			listItem.allowClick = false;

			// One slider step per owned ingredient; the same capped count fills the owned and
			// maximum labels.
			this.slider.numberOfSteps = obj.gainedNumber;
			string s = obj.gainedNumber.ToString();
			this.txtOwnNum.text = s;
			this.sliderMaxNum.text = s;
			
			this.txtSelectedCount.text = "1";
			// With only one ingredient owned the slider is fixed at its end and disabled; with
			// more it is re-enabled and reset to 0, and the count text starts at 1 either way.
			if(obj.gainedNumber == 1) {
				slider.value = 1f;
				slider.enabled = false;
			}
			else {
				this.slider.enabled = true;
				this.slider.value = 0f;
			}
		}
		
		public override void OnSellClicked (GameObject button)
		{
			int number = int.Parse(this.txtSelectedCount.text);
			// Total is count times unit price, e.g. 4 at 250 give 1000, passed comma-formatted to
			// the popup.
			int sellPrice = number * ((this.itemObject as BEDishedProducingIngredient).price);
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
				// Hands the sale to a component on this object; launch is set after the ingredient
				// id, count and callback are filled in.
				BELSellIngredientLogic logic = this.gameObject.AddComponent<BELSellIngredientLogic>();
				logic.playerIngredientId = itemObject.id;
				logic.sellCount = int.Parse(this.txtSelectedCount.text);
				logic.functionDel = OnSellCallback;
				logic.launch = true;
			}
		}
		
		public void OnSellCallback(bool succeed, object obj)
		{
			BELSellIngredientLogic logic = gameObject.GetComponent<BELSellIngredientLogic>();
			if( logic != null){
				// The sale component is removed whether or not the sale succeeded; only success
				// updates player data and shows a result message.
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
			// Pops one prefab and refreshes the ItemSellList on the returned object with the sold
			// ingredient's masterId.
			GameObject scene = SceneController.GetInstance().PopPrefab(1);
			scene.GetComponent<ItemSellList>().RefreshList(currentItem.masterId);
		}
		
		public override void OnBtnPrevClicked (GameObject button)
		{
			// Steps back one entry in the player's ingredient list; at index 0, or with a null or
			// empty list, nothing changes.
			List<BEDishedProducingIngredient> ingredients = BEDishDataManager.GetAllPlayerIngredients(true);
			if(ingredients != null && ingredients.Count > 0)
			{
				if(currentIndex > 0)
					this.SetValue(ingredients[currentIndex-1]);
			}
		}
		
		public override void OnBtnNextClicked (GameObject button)
		{
			List<BEDishedProducingIngredient> ingredients = BEDishDataManager.GetAllPlayerIngredients(true);
			if(ingredients != null && ingredients.Count > 0)
			{
				// Guards the upper bound so currentIndex + 1 stays inside the list.
				if(currentIndex < ingredients.Count-1)
					this.SetValue(ingredients[currentIndex+1]);
			}
		}
		
		public override void OnDragSlider()
		{
			base.OnDragSlider ();
			int number = int.Parse(this.txtSelectedCount.text);
			// Unlike the dish screen, the live price here goes through the same comma formatter as
			// the confirmation popup.
			this.txtSellPrice.text = string.Format("{0}", TextFormatter.CommaSeperatedNumberFromInt(number * ((this.itemObject as BEDishedProducingIngredient).price)));
		}
	}
}
