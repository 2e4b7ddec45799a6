/*
 * Shows the medal exchange screen: the player's medal count, a row of tab buttons, and a scrolling
 * grid of ExchangeItem rows for the selected tab. Start hands OnMedalListResponse to an added
 * BELMedalListLogic and sets launch. A successful response is stored in medalData and builds the
 * tabs, and selecting a tab fills the grid through ShowTab. When refreshFlag is set, OnEnable
 * requests the list again, and RefreshMedalList tears down the tabs and grid and rebuilds them,
 * reselecting the tab named in lastTabName.
 */
using UnityEngine;
using Game.GlobalData;
using Game.Language;
using Game.BusinessEntities;
using Game.Scene;
using Game.Scene.Common;
using Game.Api;
using Game.Api.Model;
using System;

public class MedalExchange : MonoBehaviour
{
    public UILabel playerMedalText;
    public UILabel playerMedalCount;

    public GameObject typeButtonPrefab;
    public GameObject exchangeItemPrefab;
    public GameObject grid;
    public GameObject scrollView;
    /// <summary>
    /// Tab that has focus now; OnTabSelected compares against it to ignore a repeat selection.
    /// </summary>
    private RankTypeButton current;

    /// <summary>
    /// Name of the last tab shown, kept so a rebuild selects the same tab again; empty until
    /// ShowTab first runs.
    /// </summary>
    private string lastTabName = string.Empty;
    private BELMedalListResponse medalData;
    public bool refreshFlag = false;

    private BELMedalListLogic medalListLogic;
    
    private void Awake()
    {
    }

    void Start()
    {
        SceneController.GetInstance().SetHeaderStyle(HeaderStyle.NormalStyle);
        medalListLogic = gameObject.AddComponent<BELMedalListLogic>();
        medalListLogic.functionDel = OnMedalListResponse;
        medalListLogic.launch = true;
    }
    
    private void OnMedalListResponse(bool isSucess, object response)
    {
        if (isSucess) {
            medalData = (BELMedalListResponse)response;
            InitMedalPanel();
        }
    }
    
    private void InitMedalPanel()
    {        
        ShowMine();
        for (var i = 0; i < medalData.exchange_tabs.Count; i++)
        {
            GameObject go = (GameObject)GameObject.Instantiate(this.typeButtonPrefab);
            go.transform.parent = this.typeButtonPrefab.transform.parent;
            // Tabs sit in one row 156 units apart: the first at x -239, the second at -83, the
            // third at 73.
            go.transform.localPosition = new Vector3(-239 + i * 156, 157, 0);
            go.transform.localScale = Vector3.one;
            go.SetActive(true);
            go.GetComponent<RankTypeButton>().rankNameLabel.text = medalData.exchange_tabs[i].tab_name;
            go.GetComponent<RankTypeButton>().onSelected = OnTabSelected;
            go.GetComponent<RankTypeButton>().SetMedalData(medalData.exchange_tabs[i]);
            if(i == 0 && lastTabName == string.Empty) {//如果是第1个标签，并且上次为空时，默认选择第一个
                go.GetComponent<RankTypeButton>().OnClick();
            }
            else if (lastTabName == medalData.exchange_tabs[i].tab_name) { //找到了上次选择的标签，选中
                go.GetComponent<RankTypeButton>().OnClick();
            }
            else {
                go.GetComponent<RankTypeButton>().UnFocus();
            }
        }
    }

    public void RefreshMedalList(BELMedalListResponse response) {
        medalData = response;
        Transform arrowItemParent = typeButtonPrefab.transform.parent;
        // Only active children are destroyed, so an inactive typeButtonPrefab template under the
        // same parent stays for cloning.
        for (int i = 0; i < arrowItemParent.childCount; i++) {
            if (arrowItemParent.GetChild(i).gameObject.activeSelf) {
                Destroy(arrowItemParent.GetChild(i).gameObject);
            }
        }

        Transform gridParent = grid.transform;
        for (int i = 0; i < gridParent.childCount; i++) {
            Destroy(gridParent.GetChild(i).gameObject);
        }

        // Destroy takes effect at the end of the frame, so the rebuild waits 0.1 seconds until the
        // old children are gone and ShowTab starts from an empty grid.
        Invoke("InitMedalPanel",0.1f);
    }
    
    private void ShowMine()
    {
        // Only the first entry of player_medal_list is read, and its num is also written to the
        // player's stone_num, which OnEnable displays.
        PlayerData.playerSignInResponseData.player.stone_num = medalData.player_medal_list[0].num;
        playerMedalCount.text = medalData.player_medal_list[0].num.ToString("N0");
    }
    
    private void OnTabSelected(RankTypeButton rankTypebutton)
    {
        if (current == rankTypebutton) {
            return;
        }

        if (current != null) {
            current.UnFocus();
        }
        current = rankTypebutton;
        ShowTab(current.tab);
    }
    
    private void ShowTab(ExchangeTab tab)
    {
        lastTabName = tab.tab_name;
        //第一次选择时光创建restItem，每次刷新时只负责赋值
        int count = grid.transform.childCount;
        // Existing rows are reused and extra ones destroyed; Destroy is deferred, so the indices
        // in this loop stay valid while it runs.
        if (count > tab.exchange_list.Count)
        {
            for (int i = 0; i < count - tab.exchange_list.Count; i++)
                Destroy(grid.transform.GetChild(tab.exchange_list.Count + i).gameObject);
        }
        
        for (int i = 0; i < tab.exchange_list.Count; i++)
        {
            GameObject go;
            if(i < count)
            {
                go = grid.transform.GetChild(i).gameObject;
                // A reused child may be the transparent filler from the previous ShowTab, so its
                // UIPanel is removed and it shows as a normal row.
                UIPanel p = go.GetComponent<UIPanel>();
                if (p != null)
                    Destroy(p);
            }
            else
            {
                go = (GameObject)GameObject.Instantiate(this.exchangeItemPrefab);
                go.transform.parent = this.grid.transform;
                go.transform.localScale = Vector3.one;
                go.transform.localPosition = Vector3.zero;
                go.SetActive(true);
            }
            go.name = "exchangeItem" + i;
            go.GetComponent<ExchangeItem>().LoadData(tab.exchange_list[i]);
        }
        //添加一个透明的置底
        GameObject tempGo = (GameObject)GameObject.Instantiate(this.exchangeItemPrefab);
        tempGo.transform.parent = grid.transform;
        tempGo.transform.localScale = Vector3.one;
        tempGo.transform.localPosition = Vector3.zero;
        tempGo.SetActive(true);
        tempGo.name = "exchangeItem" + tab.exchange_list.Count;
        UIPanel tempPanel = tempGo.AddComponent<UIPanel>();
        tempPanel.alpha = 0;     
        grid.GetComponent<UIGrid>().repositionNow = true;
        //额外处理
        ResetPanel();
    }

    private void ResetPanel()
    {
        // Position and clip offset are reset together so the list shows from its top, and any
        // SpringPanel is pointed at (0, 6, 0) so it settles there.
        scrollView.transform.localPosition = Vector3.zero;
        scrollView.GetComponent<UIPanel>().clipOffset = new Vector2(0, 0);
        SpringPanel springPanel = this.scrollView.GetComponent<SpringPanel>();
        if (springPanel != null)
        {
            springPanel.target = new Vector3(0f, 6, 0);
        }
    }

    private void OnEnable() {
        // On the first activation OnEnable runs before Start, so this label first shows the stored
        // stone_num with an x prefix.
        playerMedalCount.text = "x " + PlayerData.playerSignInResponseData.player.stone_num.ToString("N0");
        if (this.refreshFlag) {
            this.refreshFlag = false;
            medalListLogic.functionDel = RefreshResponse;
            medalListLogic.launch = true;
        }
    }

    private void RefreshResponse(bool isSucess, object response) {
        if (isSucess) {
            medalData = (BELMedalListResponse)response;
            RefreshMedalList(medalData);
        }
    }
}
