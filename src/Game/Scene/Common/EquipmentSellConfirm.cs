/*
 * Shows a sell-confirmation popup that lists the items about to be sold, their total price and an
 * optional warning label, and passes the player's cancel or confirm choice to whoever set
 * clickEvent. The caller sets itemType before calling ShowSelecedList or ShowSellEquipment,
 * because both read it to pick the title and texts, and the list version also uses it to decide
 * which entity type each item holds. Start points the Android back check at the cancel handler, so
 * the back key acts like the cancel button.
 */
using UnityEngine;
using System.Collections.Generic;
using Game.BusinessEntities;

namespace Game.Scene.Common
{
	public class EquipmentSellConfirm : MonoBehaviour {

		/// <summary>
		/// Called with the button the player pressed; both button handlers skip the call when no
		/// callback is set.
		/// </summary>
		public delegate void ButtonClickedCallback(PopupButtonType buttonType);

		[HideInInspector]
		public ButtonClickedCallback		clickEvent;

		public UILabel txtTitle;
		public UILabel txtSellPrice;

		public UILabel confirmMsg;
		public UILabel confirmMsg3;
		public UILabel textstone;
		public UILabel stoneTitle;

		public UILabel sellButtonTitle;
		/// <summary>
		/// Parent of the item slots, which are children named slot0, slot1 and so on, one for each
		/// shown item index.
		/// </summary>
		public GameObject theParent;

		public GameObject background;

		/// <summary>
		/// Chooses between the Character branch and the equipment branch in SetTitle and
		/// ShowSelecedList, so it must be set before either show method runs.
		/// </summary>
		[HideInInspector]
		public ItemType		itemType;
		
		public EquipmentSellConfirm()
		{
			clickEvent = null;
		}

		public void Start()
		{
			AndroidPopupBackCheck check			=	NGUITools.AddMissingComponent<AndroidPopupBackCheck>(gameObject);
			check.EventTriggerDleCallback		= OnBtnCancelClicked; 
		}
		
		/// <summary>
		/// Creates one ListItem prefab per selected item in slot i, fills it, adds up its price and
		/// turns on the warning if any item meets the threshold. Example: two equipment items
		/// priced 100 and 250 with rarities 2 and 3 give "350" and a visible warning. A null or
		/// empty list changes only the title.
		/// </summary>
		public void ShowSelecedList(List<ListItem> selectedItemList)
		{
			SetTitle();

			bool showMsg = false;
			
			if(selectedItemList != null && selectedItemList.Count > 0)
			{
				int totalPrice		= 0;
				for(int i=0; i<selectedItemList.Count; ++i)
				{
					GameObject character		= (GameObject)Instantiate(Resources.Load("prefab/ListItem"));
					character.transform.parent	= theParent.transform.FindChild("slot"+i);

					character.transform.localScale = Vector3.one;
					character.transform.localPosition = new Vector3(4f,-6.5f,0f);
					if(itemType == ItemType.Character)
					{
						// In this branch the item objects must be BEPlayerCharacterInfo, because
						// the as-cast yields null for any other type.
						BEPlayerCharacterInfo characterInfo		= selectedItemList[i].itemObject as BEPlayerCharacterInfo;
						ListItem itemScript		=	character.GetComponent<ListItem>();
						itemScript.SetItemData (characterInfo,itemType,SortType.Default);
						itemScript.isSelected = false;
						
						totalPrice		+= characterInfo.sellPrice;
						// Both message texts are written on every pass with the same values; only
						// the warning's visibility depends on the items.
						confirmMsg.text = Game.Language.LanguageJP.UnitSell_RarityMessage;
						confirmMsg3.text = Game.Language.LanguageJP.UnitSell_RarityMessage2;
						if(characterInfo.rarity >= 3)
							showMsg = true;
					}
					else
					{
						BEEquipment itemInfo		= selectedItemList[i].itemObject as BEEquipment;
						ListItem itemScript		=	character.GetComponent<ListItem>();
						itemScript.SetItemData (itemInfo,itemType,SortType.Default);
						itemScript.isSelected = false;
						
						totalPrice		+= itemInfo.price;
						confirmMsg.text = Game.Language.LanguageJP.EquipmentSell_RarityMessage;
						confirmMsg3.text = Game.Language.LanguageJP.EquipmentSell_RarityMessage2;
						// The warning applies to equipment with rarity 3 or more, level 2 or more,
						// or quality ID 4.
						if(itemInfo.rarity >= 3 ||
						   itemInfo.lv >= 2 ||
						   (itemInfo.quality != null && itemInfo.quality.ID == 4))
						{
							showMsg = true;
							confirmMsg.MakePixelPerfect();
						}
					}
				}
				
				txtSellPrice.text = TextFormatter.CommaSeperatedNumberFromInt(totalPrice);
				// The warning shows only if at least one item matched. The visibility of
				// confirmMsg3 is not changed here.
				confirmMsg.gameObject.SetActive(showMsg);
			}
		}

		/// <summary>
		/// Single-item variant: it always uses slot0, the equipment texts and equipment.price,
		/// whatever itemType is.
		/// </summary>
		public void ShowSellEquipment(BEEquipment equipment)
		{
			SetTitle();
			bool showMsg = false;
				GameObject character		= (GameObject)Instantiate(Resources.Load("prefab/ListItem"));
				character.transform.parent	= theParent.transform.FindChild("slot0");
				
				character.transform.localScale = Vector3.one;
				character.transform.localPosition = new Vector3(4f,-6.5f,0f);
					ListItem itemScript		=	character.GetComponent<ListItem>();
					itemScript.SetItemData (equipment,itemType,SortType.Default);
					itemScript.isSelected = false;

					confirmMsg.text = Game.Language.LanguageJP.EquipmentSell_RarityMessage;
					confirmMsg3.text = Game.Language.LanguageJP.EquipmentSell_RarityMessage2;
			if(equipment.rarity >= 3 ||
					   equipment.lv >= 2 ||
					   (equipment.quality != null && equipment.quality.ID == 4))
					{
						showMsg = true;
						confirmMsg.MakePixelPerfect();
					}
			
			txtSellPrice.text = TextFormatter.CommaSeperatedNumberFromInt(equipment.price);
			confirmMsg.gameObject.SetActive(showMsg);
		
		}
		
		/// <summary>
		/// For equipment only the title is set, so sellButtonTitle keeps its previous text.
		/// </summary>
		private void SetTitle()
		{
			if(itemType == ItemType.Character)
			{
				txtTitle.text = Game.Language.LanguageJP.UnitSell_Title;
				sellButtonTitle.text = Game.Language.LanguageJP.UnitSell_ButtonTitle;
			}
			else
			{
				txtTitle.text = Game.Language.LanguageJP.EquipmentSell_Title;
			}		
		}

		public void OnBtnCancelClicked()
		{
			if (clickEvent != null) 
			{
				clickEvent(PopupButtonType.ButtonTypeCancel);
			}
		}

		public void OnBtnConfirmClicked()
		{
			if (clickEvent != null) 
			{
				clickEvent(PopupButtonType.ButtonTypeConfirm);
			}
		}

			
	}
}
