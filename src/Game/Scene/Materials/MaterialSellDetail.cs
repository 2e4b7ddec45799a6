/*
 * Drives the sell screen for one equipment material: picking a quantity, confirming, sending the
 * sale and reporting the result. SetValue caps the slider at 99 and seeds the count label, and
 * OnDragSlider keeps the price label at count times unit price. A sale runs through OnSellClicked,
 * which opens a confirmation popup, then onSellCofirmCallback, which attaches a
 * BELSellMaterialLogic component to start the request. OnSellCallback then removes that component,
 * notifies OnSellComplete and shows the result. Prev and Next step through the full material list
 * by currentIndex.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;
using Game.Api.Model;
using Game.BusinessEntities;
using Game.Scene.Equipment;
using Game.Scene.Common;
using Game.Language;

namespace Game.Scene.Materials
{
    public class MaterialSellDetail : BaseSellDetail
    {
        [HideInInspector]
        public OnSellCompleteCallback OnSellComplete;

        public MaterialSellDetail()
        {
            layerCount = 1;
        }

        public void Start()
        {
            base.Start();

            SceneController.GetInstance().SetHeaderStyle(HeaderStyle.NormalStyle);
            SceneController.GetInstance().SetMainBackgroundImageType(MainBackGroundImageType.CommonBg);
        }

        public override void SetValue(BEBusinessEntity itemObject)
        {
            base.SetValue(itemObject);
            // The cast assumes the entity is a BEEquipmentMaterial; price and owned count
            // elsewhere in the class rely on the same cast.
            BEEquipmentMaterial materialItem = this.itemObject as BEEquipmentMaterial;
            item.name = string.Format("item_{0}", materialItem.id);
            ListItem listItem = item.GetComponent<ListItem>();
            listItem.SetItemData(itemObject, ItemType.EquipmentMaterial, SortType.Default);
            listItem.ShowItemSimpleInfo();
            listItem.allowClick = false;

            // An owned count above 99 is shown and used as 99. Owning 150 gives a max label of 99
            // and 99 slider steps, while owning 40 gives 40 of each.
            if (materialItem.gainedNumber > 99)
            {
                sliderMaxNum.text = "99";
                txtOwnNum.text = "99";
                slider.numberOfSteps = 99;
            }
            else 
            {
                sliderMaxNum.text = materialItem.gainedNumber.ToString();
                txtOwnNum.text = materialItem.gainedNumber.ToString();
                slider.numberOfSteps = materialItem.gainedNumber;
            }

            txtSelectedCount.text = "1";

            // With a single item there is nothing to choose, so the slider is pinned at 1 and
            // locked. Otherwise the slider starts at 0 while the selected-count label reads 1.
            if (materialItem.gainedNumber == 1)
            {
                slider.value = 1;
                slider.enabled = false;
            }
            else
            {
                slider.enabled = true;
                slider.value = 0;
            }
        }

        public override void OnSellClicked(GameObject button)
        {
            // The count is read from the label rather than the slider, so it is whatever SetValue
            // or OnDragSlider last wrote. For example, 3 items at a unit price of 250 gives 750.
            int saleCount = int.Parse(txtSelectedCount.text);
            int salePrice = saleCount * (this.itemObject as BEEquipmentMaterial).price;
            GameObject popup = Instantiate(Resources.Load("prefab/ItemSellConfirm")) as GameObject;
            popup.name = "sellConfirm";
            ItemSellConfirm script = popup.GetComponent<ItemSellConfirm>();
            script.txtTitle.text = LanguageJP.MaterialSell_Tile;
            script.txtSellPrice.text = TextFormatter.CommaSeperatedNumberFromInt(salePrice);
            script.confirmMsg.text = string.Format(LanguageJP.ItemSellConfirm, txtName.text, saleCount);
            // The popup's button result comes back through onSellCofirmCallback.
            script.clickEvent = onSellCofirmCallback;
            SceneController.GetInstance().PushInWindowPopup(popup, new Vector3(0, 0, 0), new Vector3(1, 1, 1));
        }

        public void onSellCofirmCallback(PopupButtonType buttonType)
        {
            // The popup closes on any button; only the confirm button starts a sale.
            SceneController.GetInstance().ClosePopup(false);
            if (buttonType == PopupButtonType.ButtonTypeConfirm)
            {
                // Adding the logic component and setting launch starts the request. The result
                // arrives in OnSellCallback, which removes the component again so the next sale
                // adds a fresh one.
                BELSellMaterialLogic sellDishLogic = base.gameObject.AddComponent<BELSellMaterialLogic>();
                sellDishLogic.player_material_id = itemObject.id;
                sellDishLogic.sell_count = int.Parse(txtSelectedCount.text);
                sellDishLogic.functionDel = OnSellCallback;
                sellDishLogic.launch = true;
            }
        }

        public void OnSellCallback(bool succeed, System.Object obj)
        {
            // Listeners get the master id whether the sale succeeded or failed.
            if (OnSellComplete != null)
            {
                OnSellComplete(itemObject.masterId);
            }

            BELSellMaterialLogic sellMaterialLogic = base.gameObject.GetComponent<BELSellMaterialLogic>();
            if (sellMaterialLogic != null)
            {
                DestroyObject(sellMaterialLogic);
            }
            string strMessage = string.Empty;
            if (succeed)
            {
                // On success, obj is cast to int and shown as the amount in the result message,
                // and player data is refreshed.
                strMessage = string.Format(LanguageJP.MaterialEqSellResult, TextFormatter.CommaSeperatedNumberFromInt((int)obj));
                SceneController.GetInstance().UpdatePlayerData();
            }
            else
            {
                strMessage = LanguageJP.MaterialSellFailed_Tile;
            }
            SceneController.GetInstance().ShowMessagePopup(1, LanguageJP.MaterialSell_Pop_Tile, strMessage, RequestSuccessful);
        }

		
        public override void OnBtnPrevClicked(GameObject button)
        {
            // The list is fetched again on each press. Prev does nothing at index 0 and Next does
            // nothing at the last index, so browsing never wraps around.
            List<BEEquipmentMaterial> equipmentItems = BEItemManager.GetAllMaterials(true);
            if (equipmentItems != null && equipmentItems.Count > 0)
            {
                if (currentIndex > 0)
                {
                    SetValue(equipmentItems[currentIndex - 1]);
                }
            }
        }

        public override void OnBtnNextClicked(GameObject button)
        {
            List<BEEquipmentMaterial> equipmentItems = BEItemManager.GetAllMaterials(true);
            if (equipmentItems != null && equipmentItems.Count > 0)
            {
                if (currentIndex < equipmentItems.Count - 1)
                {
                    SetValue(equipmentItems[currentIndex + 1]);
                }
            }
        }

        public override void OnDragSlider()
        {
            base.OnDragSlider();

            // Runs after the base handler, so it reads the count that handler leaves in the label.
            int saleCount = int.Parse(txtSelectedCount.text);
            txtSellPrice.text = string.Format("{0}", TextFormatter.CommaSeperatedNumberFromInt(saleCount * (this.itemObject as BEEquipmentMaterial).price));
        }

        public delegate void OnSellCompleteCallback(int mastId);
    }
}
