/*
 * Fills one row of a requirements list for either an equipment material or a dish ingredient. It
 * shows the name and the owned and required counts, each capped at 99, and spawns a small icon
 * under parent that takes no clicks. The SetItemData overload that ran stores its entity, and
 * OnClicked later opens a drop-source popup for that stored entity.
 */
using System;
using UnityEngine;
using Game.Scene.Materials;
using Game.BusinessEntities;
using Game.Scene.Common;
using Game.Scene;



public class EnhanceItem : MonoBehaviour
{
    public UILabel textName;
    public UILabel txtOwnItemNum;
    public UILabel txtNeedItemNum;

    public ListItem itemScript;
    public Transform parent;

    public BEEquipmentMaterial materialItem = null;
    public BEDishedProducingIngredient producingIngredient = null;


    public void SetItemData(BEEquipmentMaterial value)
    {
        materialItem = value;

        textName.text = value.name;

        // Counts above 99 display as x99, so 150 shows "x99" while 42 shows "x42".
        if (value.gainedNumber > 99)
        {
            txtOwnItemNum.text = "x99";
        }
        else
        {
            txtOwnItemNum.text = "x" + value.gainedNumber;
        }
        txtNeedItemNum.text = "x" + (value.requiredNumber > 99 ? "99" : value.requiredNumber.ToString());

        // Each call instantiates a fresh icon from Resources and replaces itemScript with it.
        GameObject newObject = (GameObject)GameObject.Instantiate(Resources.Load("prefab/ListItem"));
        newObject.transform.parent = parent;
        newObject.transform.localScale = new Vector3(0.45f, 0.45f, 0.45f);
        newObject.transform.localPosition = new Vector3(-1f, 0f, 0f);
        // Disabling the collider here and setting allowClick below keep the icon from reacting to
        // clicks, so OnClicked handles input for the row.
        newObject.GetComponent<BoxCollider>().enabled = false;

        this.itemScript = newObject.GetComponent<ListItem>();
        itemScript.isSelected = false;

        this.itemScript.SetItemData(value, ItemType.EquipmentMaterial, SortType.Default);
        itemScript.allowClick = false;


        // The red check compares raw counts, not the capped text: 120 owned against 150 needed
        // shows "x99" and "x99" but still turns red.
        if (value.gainedNumber < value.requiredNumber)
        {
            txtOwnItemNum.color = new Color(1, 0, 0);
        }
    }

    public void SetItemData(BEDishedProducingIngredient value)
    {
        producingIngredient = value;

        textName.text = value.name;

        if (value.gainedNumber > 99)
        {
            txtOwnItemNum.text = "x99";
        }
        else
        {
            txtOwnItemNum.text = "x" + value.gainedNumber;
        }
        txtNeedItemNum.text = "x" + (value.requiredNumber > 99 ? "99" : value.requiredNumber.ToString());

        GameObject newObject = (GameObject)GameObject.Instantiate(Resources.Load("prefab/ListItem"));
        newObject.transform.parent = parent;
        newObject.transform.localScale = new Vector3(0.45f, 0.45f, 0.45f);
        newObject.transform.localPosition = new Vector3(-1f, 0f, 0f);
        newObject.GetComponent<BoxCollider>().enabled = false;

        this.itemScript = newObject.GetComponent<ListItem>();
        itemScript.isSelected = false;

        this.itemScript.SetItemData(value, ItemType.Ingredient, SortType.Default);
        itemScript.allowClick = false;


        if (value.gainedNumber < value.requiredNumber)
        {
            txtOwnItemNum.color = new Color(1, 0, 0);
        }
    }

    public void OnClicked()
    {
        GameObject newObject = (GameObject)Instantiate(Resources.Load("prefab/EquipmentDropMaterialAndIngredient"));
        newObject.name = "getmaterialdetail";

        var comp = newObject.GetComponent<EquipmentDropMaterialAndIngredient>();

        // materialItem is checked first; if only the ingredient overload ran, the ingredient is
        // shown, and if neither ran, SetValue receives a null ingredient.
        if (this.materialItem != null)
        {
            comp.SetValue(this.materialItem);
        }
        else
        {
            comp.SetValue(this.producingIngredient);
        }

        // The popup is pushed at the origin with unit scale.
        SceneController.GetInstance().PushInWindowPopup(newObject, new Vector3(0, 0, 0), new Vector3(1, 1, 1), null, false);
    }

    /// <summary>
    /// Only the labels are cleared, and Destroy(this) removes this component, not its GameObject or
    /// the spawned icon.
    /// </summary>
    public void Destory()
    {
        this.txtOwnItemNum = null;
        this.txtNeedItemNum = null;
        this.textName = null;
        UnityEngine.Object.Destroy(this);
    }

}
