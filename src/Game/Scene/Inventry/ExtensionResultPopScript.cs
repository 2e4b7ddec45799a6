/*
 * Shows the result of trying to raise an inventory category's capacity, as a popup built on
 * BaseExtensionPopScript's labels. All the work happens in the ExpandType setter. It binds the
 * labels, reads the capacity record and counts the items held in the chosen category, then fills
 * in the title, description and counts. The setter reads the stored status and beforeCount, so
 * ExtensionStatus and beforeCount must be assigned before ExpandType. Start routes the Android
 * back key to the OK handler.
 */
using UnityEngine;
using System.Collections.Generic;
using Game.Network;
using Game.Scene;
using Game.BusinessEntities;
using Game.Scene.Common;
using Game.Language;

namespace Game.Scene.Inventry
{
	/// <summary>
	/// 容量アップの結果を表示する
	/// </summary>
	public class ExtensionResultPopScript : BaseExtensionPopScript
	{
		//アップ前所持数
		public int beforeCount;

		/// <summary>
		/// The chosen category decides which capacity record is read and which lists are counted.
		/// </summary>
		private ItemType expandType;

		/// <summary>
		/// Only the ExtensionStatus setter writes this field, and ExpandType reads it; if
		/// ExpandType is set first, the default value picks the text and layout.
		/// </summary>
		private ExtensionStatus extensionStatus;

		/// <summary>
		/// The chosen category's capacity record; its _total_amount is shown as the new capacity.
		/// For an unlisted type it keeps whatever it held before.
		/// </summary>
		private Game.Api.Model.PlayerSignIn.PlayerInventory playerInventory;

		// Use this for initialization
		public void Start() {
			base.Start ();
			// The Android back key runs the same handler as the OK button.
			NGUITools.AddMissingComponent<AndroidPopupBackCheck>(this.gameObject).EventListenerDleCallback = OnBtnOKClicked;
		}

		public ItemType ExpandType {
			set{
				// Binds the base-class label references before any label below is written.
				this.BindControl();
				this.expandType = value;
				int currentIngCount = 0;
				int maxCapacity = 0;
				switch (this.expandType) {
				case ItemType.Weapon:
					this.playerInventory = BEInventoryManager.GetEquipmentInventoryCount();
					lblType.text = LanguageJP.ExtensionResult_Equipment;
					List<BEEquipment> equipmentList = BEEquipmentDataManager.GetAllEquipments(EquipmentType.Default);
					if(equipmentList != null)
					{
						currentIngCount = equipmentList.Count;
					}

					break;
				case ItemType.Character:
					this.playerInventory = BEInventoryManager.GetNPCCharacterInventoryCount();
					lblType.text = LanguageJP.ExtensionResult_Unit;
					List<BEPlayerCharacterInfo> characterList = BEPlayerInfoManager.GetCharactersList();
					if(characterList != null)
					{
						currentIngCount = characterList.Count + 1;//コンテニューキャラが含まない
					}
					break;
				case ItemType.Items:
					this.playerInventory = BEInventoryManager.GetItemInventoryCount();
					lblType.text = LanguageJP.ExtensionResult_Item;
					List<BEDishedProducingIngredient> targetingredients = BEDishDataManager.GetAllPlayerIngredients(true);
					if (targetingredients != null) 
					{
						currentIngCount = targetingredients.Count;
					}
					List<BEDish> beDishList = BEDishDataManager.GetAllDishesOfPlayer(true);
					if (beDishList != null) 
					{
						// The item category counts ingredients and dishes together, e.g. 12
						// ingredients plus 3 dishes shows 15 held.
						currentIngCount +=  beDishList.Count;
					}
					
					break;
				case ItemType.EquipmentMaterial:
					this.playerInventory = BEInventoryManager.GetMeterialInventoryCount();
					lblType.text = LanguageJP.ExtensionResult_Material;
					List<BEEquipmentMaterial> beMaterialList = BEItemManager.GetAllMaterials(true);
					if (beMaterialList != null) {
						currentIngCount = beMaterialList.Count;
					}
					break;
				// An unlisted type leaves the held count at 0 and keeps lblType's previous text.
				default:
					break;
				}

				lblTitle.text = string.Format(LanguageJP.ExtensionResultPopTitle,lblType.text);
				// Any other status leaves the description text unchanged.
				if(this.extensionStatus == ExtensionStatus.AlreadyMAX)
				{
					lblDescription.text = string.Format(LanguageJP.ExtensionResultPopDesAlreadyMax,lblType.text);
				}
				else if(this.extensionStatus == ExtensionStatus.OKResult)
				{
					lblDescription.text = string.Format(LanguageJP.ExtensionResultPopDesOkResult,lblType.text);
				}

				if(this.playerInventory != null)
				{
					// With no capacity record, the new capacity stays 0.
					maxCapacity = this.playerInventory._total_amount;
				}
				lblBeforeCount.text = this.beforeCount.ToString();
				lblHoldCount.text = currentIngCount.ToString();
				// Only a successful expansion shows the new capacity. Otherwise the after label
				// and arrow are hidden, and the held, slash and before labels move into a red
				// held/capacity line.
				if(this.extensionStatus == ExtensionStatus.OKResult)
				{
					lblAfterCount.text = maxCapacity.ToString();
				}
				else
				{
					lblAfterCount.gameObject.SetActive(false);
					arrow.gameObject.SetActive(false);
					lblHoldCount.transform.localPosition = new Vector3(96, 0, 0);
					lblHoldCount.color = new Color(237 / 255F, 34 / 255F, 100 / 255F);
					lblslash.transform.localPosition = new Vector3(106, 0, 0);
					lblslash.color = new Color(237 / 255F, 34 / 255F, 100 / 255F);
					lblBeforeCount.transform.localPosition = new Vector3(111, 0, 0);
					lblBeforeCount.color = new Color(237 / 255F, 34 / 255F, 100 / 255F);
				}
			}
		}

		public ExtensionStatus ExtensionStatus
		{
			set
			{
				this.extensionStatus = value;
			}
		}
	}
}
