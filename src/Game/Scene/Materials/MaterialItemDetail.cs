/*
 * Fills a detail panel for one owned item, which may be any of four entity kinds. SetValue lets
 * the base class fill its shared state first. It then works out the item type and owned count from
 * the object's runtime type, writes the name, count and description labels, and spawns a single
 * list-item icon under itemPanel. Finally it calls setList to add rows to the grid.
 */
using System.Xml.Serialization;
using UnityEngine;
using Game.Api.Model;
using Game.BusinessEntities;
using Game.Scene.Common;

namespace Game.Scene.Materials
{
    public class MaterialItemDetail : BaseMaterialDetail
    {
        public ItemType itemType;

        public override void SetValue(BEBusinessEntity itemObject)
        {
            base.SetValue(itemObject);

            ItemType type = ItemType.Default;
            string ownNum = string.Empty;
            string prefabPrefix = string.Empty;
            // Types are tested in this order. An object of none of the four kinds keeps
            // ItemType.Default and gets an empty owned-count label.
            if (itemObject is BEEquipmentItem)
            {
                type = ItemType.Items;
                ownNum = (itemObject as BEEquipmentItem).gainedNumber.ToString();
            }
            else if (itemObject is BEDish)
            {
                type = ItemType.Dish;
                ownNum = (itemObject as BEDish).gainedNumber.ToString();
            }
            else if (itemObject is BEDishedProducingIngredient)
            {
                type = ItemType.Ingredient;
                ownNum = (itemObject as BEDishedProducingIngredient).gainedNumber.ToString();
            }
            else if (itemObject is BEEquipmentMaterial)
            {
                type = ItemType.EquipmentMaterial;
                ownNum = (itemObject as BEEquipmentMaterial).gainedNumber.ToString();
            }
            prefabPrefix = "item";
            txtOwnNum.text = ownNum;
            txtName.text = itemObject.name;
            txtDescription.text = itemObject.description;

            // The icon is placed at a fixed local offset under itemPanel. It is left unselected
            // but clickable.
            GameObject item = Instantiate(Resources.Load("prefab/ListItem")) as GameObject;
            item.name = string.Format("{0}", prefabPrefix);
            item.transform.parent = itemPanel.transform;
            item.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            item.transform.localPosition = new Vector3(-208, 190, 0);
            ListItem listItem = item.GetComponent<ListItem>();
            listItem.SetItemData(itemObject, type, SortType.Default);
            listItem.ShowItemSimpleInfo();
            listItem.isSelected = false;
            listItem.allowClick = true;
            
            setList(itemObject, type);
        }

        void setList(BEBusinessEntity material, ItemType type)
        {
            // Exactly six rows are created, each at the local origin. Setting repositionNow on
            // every pass flags the grid to lay them out instead of leaving them stacked.
            for (int i = 0; i < 6; i++)
            {
                GameObject mitem = Instantiate(Resources.Load("prefab/materialItemDetailListItem")) as GameObject;
                mitem.name = string.Format("materialItemDetailListItem_{0}", i);
                mitem.transform.parent = grid.transform;
                mitem.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                mitem.transform.localPosition = new Vector3(0, 0, 0);
                grid.repositionNow = true;
            }
        }

    }
}
