/*
 * Builds a popup list with one row per ranking in the list response and lets the player switch the
 * RankPanel to another ranking. Init must run before Start, because Start reads both the panel and
 * the response.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Game.Scene.Common;
using Game.BusinessEntities;

public class RankPopUp : MonoBehaviour 
{
    public GameObject rankItem;
    public GameObject grid;

    RankPanel rankPanel;
    BELGeneralRankingListResponse listResponse;

    public void Init(RankPanel panel, BELGeneralRankingListResponse response)
    {
        rankPanel = panel;
        listResponse = response;
    }

    IEnumerator Start()
    {
        List<GameObject> children = new List<GameObject>();
        for (int i = 0; i < listResponse.rankings.Count; i++)
        {
            GameObject temp = Instantiate(rankItem) as GameObject;
            temp.transform.parent = grid.transform;
            children.Add(temp);
            temp.transform.localScale = Vector3.one;
            // Rows step down 120 units from y = 198, so row 2 sits at -42.
            temp.transform.localPosition = new Vector3(0, 198 - 120 * i, 0);
            temp.SetActive(true);
            RankPopupItem popupItem = temp.GetComponent<RankPopupItem>();
            popupItem.index = i;
            popupItem.name.text = listResponse.rankings[i].name;

            popupItem.OnClicked = (int index) =>
            {
                // Picking the ranking already shown does nothing and keeps the popup open; any
                // other index rebuilds the panel's tabs and closes the popup.
                if (index != rankPanel.rankIndex)
                {
                    rankPanel.ChangeRank(index);
                    Close();
                }
            };

            if (rankPanel.rankIndex == i)
            {
                popupItem.bg.spriteName = "07_menu_list_active";
            }
        }

        // After one frame, the scrollbar is set to 0 and the scroll view's bars are refreshed for
        // the new rows.
        yield return 1;
        GetComponentInChildren<UIScrollBar>().value = 0;
        grid.GetComponentInParent<UIScrollView>().UpdateScrollbars(true);
    }

    public void Close()
    {
        SceneController.GetInstance().ClosePopup(false);
    }
}
