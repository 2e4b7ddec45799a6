/*
 * Sale panel for equipment items. SetValue caps the owned count and sets up the slider, and
 * OnDragSlider reprices as the count changes. OnSellClicked opens a confirmation popup showing the
 * selected count times the unit price. The confirmation callback closes the popup for either
 * button.
 */
using UnityEngine;
using Game.BusinessEntities;
using Game.Scene.Common;

namespace Game.Scene.Materials
{
	public class ItemSellDetail : BaseSellDetail
	{
		public void Start()
		{
			base.Start();
		}
		
		public override void SetValue(BEBusinessEntity itemObject) 
		{
			base.SetValue(itemObject);
			BEEquipmentItem item = this.itemObject as BEEquipmentItem;
			this.item.name = string.Format("item_{0}", item.id);

			// Writes the capped count, at most BEDish.STACK_LIMIT, back into the entity itself.
			item.gainedNumber = Mathf.Min(item.gainedNumber,BEDish.STACK_LIMIT);

			ListItem lItem = this.item.GetComponent<ListItem>();
			lItem.SetItemData(itemObject, ItemType.Items, SortType.Default);
			lItem.ShowItemSimpleInfo();
			lItem.allowClick = false;
			// One slider step per owned unit. With a single unit the slider is fixed at 1 and
			// disabled.
			slider.numberOfSteps = item.gainedNumber;
			string num = item.gainedNumber.ToString();
			this.txtOwnNum.text = num;
			this.sliderMaxNum.text = num;
			this.txtSelectedCount.text = "1";
			if (item.gainedNumber == 1) {
				slider.value = 1f;
				slider.enabled = false;
			} else {
				this.slider.value = 0;
			}
		}
		
		public override void OnSellClicked (GameObject button)
		{
			// The total comes from the displayed count: 3 selected at price 150 gives 450.
			int num = int.Parse(this.txtSelectedCount.text);
			int totalPrice = num * (this.itemObject as BEEquipmentItem).price ;
			
			// alert dialog push to stack
			GameObject dialog = (GameObject)GameObject.Instantiate(Resources.Load("prefab/ItemSellConfirm"));
			dialog.name = "sellConfirm";
			ItemSellConfirm confirmDlg = dialog.GetComponent<ItemSellConfirm>();
			confirmDlg.txtTitle.text = Language.LanguageJP.ItemSell_Tile;
			confirmDlg.txtSellPrice.text = TextFormatter.CommaSeperatedNumberFromInt(totalPrice);
			confirmDlg.confirmMsg.text = string.Format(Language.LanguageJP.ItemSellConfirm,this.txtName.text,num);
			confirmDlg.clickEvent = this.onSellCofirmCallback;
			
			SceneController.GetInstance().PushInWindowPopup(dialog,new Vector3(0f,0f,0f),new Vector3(1f,1f,1f),null, false);
		}
		
		/// <summary>
		/// Closes the popup whatever buttonType is passed.
		/// </summary>
		public void onSellCofirmCallback(PopupButtonType buttonType)
		{
			SceneController.GetInstance().ClosePopup(false);
		}
		
		public void OnSellCallback (bool succeed, object obj)
		{
		}
		
		public override void OnBtnPrevClicked(GameObject button)
		{
		}
		
		public override void OnBtnNextClicked(GameObject button)
		{		
		}
		
		public override void OnDragSlider()
		{
			base.OnDragSlider();
			
			// Recomputes the price from txtSelectedCount after the base handler runs.
			int num = int.Parse(this.txtSelectedCount.text);
			this.txtSellPrice.text = string.Format("{0}", TextFormatter.CommaSeperatedNumberFromInt(num * (this.itemObject as BEEquipmentItem).price)) ;
		}
	}
}
