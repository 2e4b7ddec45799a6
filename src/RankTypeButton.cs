/*
 * Holds the ranking and button data for one tab and switches its look between selected, unfocused
 * and disabled. Selecting recolors the tab and then calls onSelected, which must already be set;
 * RankPanel then unfocuses the previously selected tab and loads members.
 */
using UnityEngine;

using Game.BusinessEntities;

public class RankTypeButton : MonoBehaviour
{
    public BELGeneralRanking rankTypeData;
    public UILabel rankNameLabel;

    public OnSelectedDelegate onSelected;
    public delegate void OnSelectedDelegate(RankTypeButton rankType);
    public ExchangeTab tab;
    public ButtonData buttondata;
    public void SetTypeData(BELGeneralRanking data, ButtonData bdata)
    {
        this.rankTypeData = data;
        this.rankNameLabel.text = bdata.name;
        this.buttondata = bdata;
    }
    public void SetMedalData(ExchangeTab exchangeTab)
    {
        this.tab = exchangeTab;

    }

    public void OnClick()
    {
        OnSelected();
    }

    public void OnSelected()
    {
        GetComponent<UISprite>().spriteName = "list_tab_hover";
        // Selected text uses a cyan tone; unfocused text is white and disabled text grey.
        GetComponentInChildren<UILabel>().color = new Color(0f, 0.98f, 0.925f, 1);
        onSelected(this);
    }

    public void UnFocus()
    {
        GetComponent<UISprite>().spriteName = "list_tab";
        GetComponentInChildren<UILabel>().color = Color.white;
    }

    public void Disable()
    {
        GetComponent<UISprite>().spriteName = "list_tab";
        GetComponentInChildren<UILabel>().color = Color.grey;
    }
}
