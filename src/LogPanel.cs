/*
 * Battle log display with two modes: a collapsed label showing the last two entries, and an
 * expanded scrolling BattleLogList. addLog feeds both, and onClick switches modes and sets
 * BattleDebugManager's isDetailShow to match. clearLog empties both and always ends collapsed.
 */
using UnityEngine;

public class LogPanel : MonoBehaviour
{

    public UI2DSprite battleLogBottomBg;
    public GameObject BattleLogList;
    public UILabel battleLogLabel;
    public GameObject BattleLogBg;
    private BattleLogList battleLogList;
    private string lastLog = string.Empty;
    /// <summary>
    /// true while the expanded list is showing.
    /// </summary>
    private bool status = false;
	// Use this for initialization
	void Start () {
        this.lastLog = string.Empty;
        this.status = false;
	    battleLogList = this.BattleLogList.GetComponent<BattleLogList>();
        init();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    public void init() {
        status = false;
        BattleLogBg.SetActive(false);
        BattleLogList.SetActive(false);
        battleLogLabel.enabled = true;
    }
    public void addLog(string str) {
        battleLogList.addItem(str);
        // The label keeps the previous and new entries, e.g. after A then B it reads A, newline,
        // B.
        if (this.lastLog != string.Empty)
        {
            this.battleLogLabel.text = string.Format("{0}\n{1}", this.lastLog, str);
        }
        else
        {
            this.battleLogLabel.text = str;
        }
        this.lastLog = str;
    }
    public void clearLog()
    {
        this.battleLogLabel.text = string.Empty;
        battleLogList.clearItem();
        // Setting status to true makes the onClick below take the collapse branch, whatever the
        // mode was before.
        this.status = true;
        this.lastLog = string.Empty;
        this.onClick();
    }
    public void onClick() {

        if (status == true)
        {
            BattleDebugManager.GetInstance().isDetailShow = false;
            status = false;
            init();
        }
        else
        {
            BattleDebugManager.GetInstance().isDetailShow = true;
            status = true;
            BattleLogBg.SetActive(true);
            BattleLogList.SetActive(true);
            this.battleLogLabel.enabled = false;
            // Uses the same 18-row threshold as BattleLogList to scroll to the newest entry on
            // opening.
            if (this.battleLogList.ItemList.Count > 18)
            {
                BattleLogBg.transform.FindChild("Scroll Bar").GetComponent<UIScrollBar>().value = 1f;
                this.battleLogList.table.Reposition();
                this.battleLogList.table.repositionNow = true;
            }
        }
    }

    void OnDestroy()
    {
        battleLogBottomBg = null;
    }
}
