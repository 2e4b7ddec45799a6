/*
 * Keeps a scrolling list of battle log rows under an NGUI table and never lets it hold more than
 * 100 rows. addItem clones a row, places it 50 units below the previous one, points the row's
 * click at this list's callBack and writes the text into it. Once there are more than 18 rows it
 * repositions the table and scrolls to the end. clearItem destroys every row and resets the scroll
 * bar, and the panel offsets are reset when the first row arrives or when the panel has moved far
 * up.
 */
using UnityEngine;
using System.Collections.Generic;



public class BattleLogList : MonoBehaviour {

    public GameObject battleLogListItem;
    GameObject go;
    [HideInInspector]
    public onClickCallBack callBack = null;
    public UITable table;
    /// <summary>
    /// Used only to name rows and never reset, so names stay distinct across clears, e.g. the 101st
    /// add is named log101.
    /// </summary>
    int count = 0;
    public List<GameObject> ItemList;
    public delegate void onClickCallBack();
	// Use this for initialization
	void Start () {
        ItemList = new List<GameObject>();
	}
	
	// Update is called once per frame
	void Update () {

	}

    public void clearItem() {
        foreach(var item in ItemList) {
            Destroy(item);
        }
        ItemList.Clear();
        // Needs a sibling path BattleLogBg/Scroll Bar under the parent; value 0 moves the bar back
        // to its start.
        transform.parent.FindChild("BattleLogBg/Scroll Bar").GetComponent<UIScrollBar>().value = 0f;
    }

    private void ResetLogPanel()
    {
        this.transform.localPosition = Vector3.zero;
        this.GetComponent<UIPanel>().clipOffset = Vector2.zero;
        this.table.transform.localPosition = new Vector3(0f, 480f, 0f);
        SpringPanel sp = this.GetComponent<SpringPanel>();
        if (sp != null)
        {
            sp.enabled = false;
        }
    }

    private void ResetPanelPos()
    {
        this.transform.localPosition = Vector3.zero;
        this.GetComponent<UIPanel>().clipOffset = Vector2.zero;
        this.table.transform.localPosition = new Vector3(0f, 4700f, 0f);
    }

    public void addItem(string str) {
        // At 100 rows the oldest is destroyed before the new one is made, so the list stays at 100
        // or fewer.
        if (this.ItemList.Count >= 100) {
            Destroy(this.ItemList[0]);
            this.ItemList.RemoveAt(0);
        }

        // The first row is cloned from the prefab and later rows from the previous row; the
        // callback and text are set again below, so those are not carried over.
        if (go == null) {
            go = (GameObject)GameObject.Instantiate(battleLogListItem);
        } else {
            go = (GameObject)GameObject.Instantiate(go);
        }
        count++;
        // An empty list means a fresh log, so the panel and table offsets go back to their start
        // before the first row is placed.
        if (this.ItemList.Count == 0)
        {
            this.ResetLogPanel();
        }
        go.name = string.Format("log{0}", count);
        go.transform.parent = this.table.transform;
        go.transform.localScale = Vector3.one;
        // Uses the count before this row is added, e.g. with 3 rows already the new one goes to y
        // = -153 - 3*50 = -303.
        go.transform.localPosition = new Vector3(0, -153 - this.ItemList.Count * 50, 0);
        
        BattleLogListItem logItem = go.GetComponent<BattleLogListItem>();
        logItem.callBack = new BattleLogListItem.onClickCallBack(onClick);
        logItem.setValue(str);
        ItemList.Add(go);

        // With more than 18 rows the table is re-laid out and the bar is sent to its end so the
        // newest row shows.
        if (this.ItemList.Count > 18) {
            this.table.repositionNow = true;
            this.transform.parent.FindChild("BattleLogBg/Scroll Bar").GetComponent<UIScrollBar>().value = 1f;
            this.table.Reposition();
        }

        // When the panel has moved above y 50000, its offsets are reset with the table placed at y
        // 4700.
        if (transform.localPosition.y > 50000f)
        {
            ResetPanelPos();
        }
    }

    public void onClick() {
        if (callBack != null) {
            callBack();
        }
    }
}
