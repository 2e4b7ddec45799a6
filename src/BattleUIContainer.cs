/*
 * Shows one battle popup at a time. AddPopup moves the popup's whole hierarchy to layer 12, hides
 * the previous popup without destroying it, and gives the popup's panels depths from a rising
 * counter.
 */
using UnityEngine;
using Game.Scene.Common;

public class BattleUIContainer : MonoBehaviour
{
    /// <summary>
    /// Only grows while popups are added; ResetBaseDepth sets it back to 200 and ResetDepth sets it
    /// to 202.
    /// </summary>
    private int baseDepth = 200;
    private GameObject currentPopup;

    public void AddPopup(GameObject go)
    {
        ChangeLayer(go);
        if(currentPopup!=null)
        {
            currentPopup.SetActive(false);
        }
        currentPopup = go;
        AdjustDepth(go);
    }

    private void ChangeLayer(GameObject go)
    {
        // Recurses into each child, so every descendant ends up on the same layer.
        go.layer = 12; 
        if (go.transform.childCount > 0)
        {
            for (int i = 0; i < go.transform.childCount; i++)
            {
                ChangeLayer(go.transform.GetChild(i).gameObject);
            }
        }
    }

    private void AdjustDepth(GameObject go)
    {
        var l_Panel = go.GetComponent<UIPanel>();
        if(l_Panel!=null)
        {
            l_Panel.depth = baseDepth;
            baseDepth ++;
        }
        var l_Panels = go.GetComponentsInChildren<UIPanel>();
        for (int i = 0; i < l_Panels.Length; i++)
        {
            l_Panels[i].depth = baseDepth;
            baseDepth ++;
        }

    }

    public void ResetBaseDepth()
    {
        baseDepth = 200;
    }

    //在回合转场系统把debuff和转场的depth混到一起时，需要调整统一的depth
    public void ResetDepth()
    {
        baseDepth = 202;
    }
}
