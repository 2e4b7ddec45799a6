/*
 * Fills a popup describing one owned item, either a dish-producing ingredient or an equipment
 * material, and lists where it drops. SetValue is the entry point: it reads the item's kind and
 * owned count, fills the labels and tip text and spawns the item's icon under HeadParent. It then
 * hands off to setList, which loads the matching drop rows from MasterData, sizes the scroll panel
 * through SetPanelSize and spawns one prefabitem row per entry under grid. When there are no rows,
 * the csvnull label's parent is shown instead, and the back button closes the popup through
 * SceneController.
 */
using System.Collections.Generic;
using UnityEngine;
using Game.Scene.Common;
using Game.MasterEntities;
using Game.Language;
using Game.BusinessEntities;
using Game.GlobalData;

public class EquipmentDropMaterialAndIngredient : MonoBehaviour
{
    public UILabel TipName;

    public GameObject BackBtn;
    public GameObject HeadParent;

    public UILabel txtOwnNum;

    public UILabel txtName;
    public UILabel txtDescription;

    public UIGrid grid;
    public GameObject prefabitem;

    public Game.Scene.ItemType itemType;

    public UILabel csvnull;

    private void OnEnable()
    {
        // Adding the handler here and removing it in OnDisable pairs them per activation; without
        // the removal, handlers would stack across re-activations and one click would close the
        // popup several times.
        UIEventListener.Get(BackBtn).onClick += BackBtnClick;
    }

    private void BackBtnClick(GameObject go)
    {
        SceneController.GetInstance().ClosePopup(false);
    }

    void OnDisable()
    {
        UIEventListener.Get(BackBtn).onClick -= BackBtnClick;
    }

    public void SetValue(BEBusinessEntity itemObject)
    {

        // These defaults hold when itemObject is none of the four checked types: type stays
        // Default and the owned-count label is set to an empty string.
        Game.Scene.ItemType type = Game.Scene.ItemType.Default;
        string number = string.Empty;
        string prefab = string.Empty;

        if (itemObject is BEEquipmentItem)
        {
            type = Game.Scene.ItemType.Items;
            number = (itemObject as BEEquipmentItem).gainedNumber.ToString();
        }
        else if (itemObject is BEDish)
        {
            type = Game.Scene.ItemType.Dish;
            number = (itemObject as BEDish).gainedNumber.ToString();
        }
        else if (itemObject is BEDishedProducingIngredient)
        {
            type = Game.Scene.ItemType.Ingredient;
            number = (itemObject as BEDishedProducingIngredient).gainedNumber.ToString();

        }
        else if (itemObject is BEEquipmentMaterial)
        {
            type = Game.Scene.ItemType.EquipmentMaterial;
            number = (itemObject as BEEquipmentMaterial).gainedNumber.ToString();
        }
        // The icon object is named itemicon whatever the item kind.
        prefab = "itemicon";

        txtOwnNum.text = number;

        txtName.text = itemObject.name;
        txtDescription.text = itemObject.description;
        // Only ingredients get the ingredient tip; every other type, Default included, shows the
        // material tip.
        if (type == Game.Scene.ItemType.Ingredient)
        {
            TipName.text = LanguageJP.EquipmentIngredientTip;
        }
        else
        {
            TipName.text = LanguageJP.EquipmentmaterialTip;
        }

        // A new icon is instantiated on each SetValue call and placed under HeadParent at the
        // fixed local position (-192, 222) with unit scale.
        GameObject child = (GameObject)Instantiate(Resources.Load("prefab/ListItem"));
        child.name = string.Format("{0}", prefab);

        child.transform.parent = HeadParent.transform;
        child.transform.localScale = new Vector3(1, 1, 1);
        child.transform.localPosition = new Vector3(-192f, 222f, 0);

        // The ListItem gets the item with the detected type and the default sort, shows its short
        // info, and is left unselected but clickable.
        ListItem script = child.GetComponent<ListItem>();
        script.SetItemData(itemObject, type, Game.Scene.SortType.Default);
        script.ShowItemSimpleInfo();
        script.isSelected = false;
        script.allowClick = true;

        setList(itemObject, type);
    }

    //列表
    private void setList(BEBusinessEntity material, Game.Scene.ItemType type)
    {
        // Ingredients look up drop rows by IDgetdetail on BEDishedProducingIngredient; every other
        // type takes the else branch and reads the item as BEEquipmentMaterial.
        if (type == Game.Scene.ItemType.Ingredient)
        {
            List<MEqupmentDropingredient> MEqupmentDropingredients = new List<MEqupmentDropingredient>();
            BEDishedProducingIngredient BEmaterial = material as BEDishedProducingIngredient;
            MEqupmentDropingredients = MasterData.GetMEqupmentDropingredient(BEmaterial.IDgetdetail);
            SetPanelSize(MEqupmentDropingredients.Count);
            if (MEqupmentDropingredients.Count > 0)
            {
                // With at least one row the placeholder's parent is hidden; with none it is shown,
                // the loop is skipped and the list stays empty.
                csvnull.transform.parent.gameObject.SetActive(false);
                for (int i = 0; i < MEqupmentDropingredients.Count; i++)
                {
                    // Each row is a fresh copy of prefabitem named by its index, e.g. the third
                    // row is materialItemDetailListItem_2; SetActive(true) makes the copy show
                    // even when prefabitem itself is inactive.
                    GameObject child = (GameObject)Instantiate(prefabitem);
                    child.name = string.Format("materialItemDetailListItem_{0}", i);
                    child.transform.parent = grid.transform;
                    child.transform.localScale = new Vector3(1, 1, 1);
                    child.transform.localPosition = new Vector3(0, 0, 0);
                    child.SetActive(true);
                    Equipmentdetailitemset Script = child.GetComponent<Equipmentdetailitemset>();
                    Script.SetItemData(MEqupmentDropingredients[i]);
                }
            }
            else
            {
                csvnull.transform.parent.gameObject.SetActive(true);
                csvnull.text = "？？？？？";
            }
        }
        else
        {
            List<MEqupmentDropMaterial> MEqupmentDropMaterials = new List<MEqupmentDropMaterial>();
            BEEquipmentMaterial BEmaterial = material as BEEquipmentMaterial;
            MEqupmentDropMaterials = MasterData.GetMEqupmentDropMaterial(BEmaterial.IDgetdetail);
            SetPanelSize(MEqupmentDropMaterials.Count);
            if (MEqupmentDropMaterials.Count > 0)
            {
                csvnull.transform.parent.gameObject.SetActive(false);
                for (int i = 0; i < MEqupmentDropMaterials.Count; i++)
                {
                    GameObject child = (GameObject)Instantiate(prefabitem);
                    child.name = string.Format("materialItemDetailListItem_{0}", i);
                    child.transform.parent = grid.transform;
                    child.transform.localScale = new Vector3(1, 1, 1);
                    child.transform.localPosition = new Vector3(0, 0, 0);
                    child.SetActive(true);
                    Equipmentdetailitemset Script = child.GetComponent<Equipmentdetailitemset>();
                    Script.SetItemData(MEqupmentDropMaterials[i]);
                }
            }
            else
            {
                csvnull.transform.parent.gameObject.SetActive(true);
                csvnull.text = "？？？？？";
            }
        }
        // Asks the UIGrid to lay out its children on its next update, so rows spawned at the
        // origin get spaced out.
        grid.repositionNow = true;
    }

    //设置panel
    void SetPanelSize(int count)
    {
        // The UIPanel on the grid's parent clips the list, and only its clip height changes: more
        // than five rows gives 240, five or fewer gives 270, e.g. 6 rows → 240 and 0 rows → 270.
        // x, y and width are kept, and the parent moves to (0, -82) in both cases.
        UIPanel panel = grid.transform.parent.GetComponent<UIPanel>();
        if (count > 5)
        {
            panel.baseClipRegion = new Vector4(panel.baseClipRegion.x, panel.baseClipRegion.y, panel.baseClipRegion.z, 240);
            this.grid.transform.parent.localPosition = new Vector3(0f, -82f, 0f);
        }
        else
        {
            panel.baseClipRegion = new Vector4(panel.baseClipRegion.x, panel.baseClipRegion.y, panel.baseClipRegion.z, 270f);
            this.grid.transform.parent.localPosition = new Vector3(0f, -82f, 0f);
        }
    }
}
