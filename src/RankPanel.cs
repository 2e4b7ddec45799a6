/*
 * Shows one ranking group: a ranking list request fills the tab strip for the chosen ranking, and
 * selecting a tab requests that tab's members page by page into a CycleGrid. The header labels
 * show the player's rank, score, level and party leader portrait, and the list response supplies
 * the banner image and ranking period. Spring callbacks from SpringList move the shared member
 * logic one page forward or back, and each page's reply is routed by swapping its functionDel.
 * Reset tears down the member request and grid before a tab or ranking change, and Update shows
 * the tab-strip arrows from the strip's scroll position.
 */
using UnityEngine;
using System.Collections.Generic;
using Game.Util;
using Game.Scene;
using Game.BusinessEntities;
using Game.Language;
using Game.Scene.Common;

/// <summary>
/// 每种排行榜的管理类
/// </summary>
public class RankPanel : MonoBehaviour
{
    public SpringList springList;
    public GameObject typeButton;
    public CycleGrid cycleGrid;
	public ListItem myHead;
	public UILabel label_level;
	public UILabel label_name;
	public UILabel label_rank;
	public UILabel label_pt;
	public UILabel label_unit;
    public UILabel label_time;
    public UILabel label_rankName;

    public UITexture banner;
    /// <summary>
    /// Name of the banner image requested in InitBanner; LoadCompleteHandler uses it as the key
    /// into the loaded textures.
    /// </summary>
    private string bannerPicName = string.Empty;

    public UILabel wei;
    // 往期
    public UILabel past;
    // 圈外
    public UILabel rankout;

    public SpringPanel springPanel;
    public GameObject leftArrow;
    public GameObject rightArrow;
    /// <summary>
    /// 当前页
    /// </summary>
    private RankTypeButton current;

    /// <summary>
    /// 列表
    /// </summary>
    private BELGeneralRankingMemberLogic memberLogic;
    //排行榜Type Id
    private int rankingGroupId;
    /// <summary>
    /// Total member count from the latest member reply; it bounds forward paging in OnSpringDown.
    /// </summary>
    private int totalMember;
    private int rankingGroupType;
    /// <summary>
    /// tabCount is the number of tabs in the current ranking, and tabPageIndex is the first visible
    /// tab index, recomputed every frame in Update; together they drive the arrows and
    /// OnRightScroll/OnLeftScroll.
    /// </summary>
    private int tabCount;
    private int tabPageIndex;
    private Transform scrollView;
    /// <summary>
    /// Index into listResponse.rankings of the ranking on show; RankPopUp reads it to mark the
    /// current entry and to ignore clicks on it.
    /// </summary>
    public int rankIndex;
    /// <summary>
    /// Kept from the first list reply so RankPopup and ChangeRank can rebuild the tabs without a
    /// new request.
    /// </summary>
    private BELGeneralRankingListResponse listResponse;
    public static RankPanel Instance = null;
        

    void Awake()
    {
        springList = GetComponentInChildren<SpringList>();
        cycleGrid = GetComponentInChildren<CycleGrid>();
        // Pulling the member list down loads the next page, and pulling it up loads the previous
        // one.
        springList.OnspringDownEnd = OnSpringDown;
        springList.OnspringUpEnd = OnspringUpEnd;
        // springPanel and scrollView belong to the tab strip (the typeButton's parent), not to the
        // member list, which uses springList.
        springPanel = typeButton.transform.parent.GetComponent<SpringPanel>();
        scrollView = typeButton.transform.parent;
    }

    void Start()
    {
        SceneController.GetInstance().SetHeaderStyle(HeaderStyle.NormalStyle);
        past.text = LanguageJP.PastResult;
        // SetGroupId and SetGroupType must be called before Start, because the list request reads
        // both here; its reply comes back in RankingListResponse, and launch is set only after the
        // id, type and callback are in place.
        BELGeneralRankingListLogic listLogic = gameObject.AddComponent<BELGeneralRankingListLogic>();
        listLogic.functionDel = RankingListResponse;
        listLogic.MGeneralRankingGroupId = rankingGroupId;
        listLogic.m_general_ranking_group_type = rankingGroupType;
        listLogic.launch = true;

        BEPlayerCharacterInfo charInfo = BEPlayerInfoManager.GetPlayerCharacterInfo();
        label_name.text = charInfo.name;

        BEPlayerInfo playerInfo = BEPlayerInfoManager.GetPlayerInfo(true);
        List<List<BEPlayerCharacterInfo>> parties = BEPlayerInfoManager.GetAllPartyInfoForPlayer(playerInfo, false);
        List<BEPlayerCharacterInfo> currentParty = parties[playerInfo.partyIndex];

        // Shows the member at party position 0 of the player's current party in myHead; if no
        // member has position 0, myHead is left unchanged.
        for (int partyCharacterLoop = 0; partyCharacterLoop < currentParty.Count; partyCharacterLoop++)
        {
            if (currentParty[partyCharacterLoop].partyPosition == 0)
            {
                myHead.SetItemData(currentParty[partyCharacterLoop], ItemType.Character, SortType.Default);
                break;
            }
        }
    }

    public void SetGroupId(int id)
    {
        this.rankingGroupId = id;
    }

    public void SetGroupType(int type)
    {
        this.rankingGroupType = type;
    }

    /// <summary>
    /// Called from the popup: Reset stops the member request and clears the grid, the old tab
    /// clones are destroyed, and new tabs are built from the stored list response.
    /// </summary>
    public void ChangeRank(int index)
    {
        Reset();
        // Counts down to 1 so the first child of the tab parent is kept; InitCurrentRanking
        // parents the tab clones here as well.
        for (int i = typeButton.transform.parent.childCount - 1; i >= 1; --i)
        {
            Destroy(typeButton.transform.parent.GetChild(i).gameObject);
        }
        InitCurrentRanking(listResponse, index);
    }

    public void RankPopup()
    {
        GameObject pop = Instantiate(Resources.Load("prefab/RankChoosePop", typeof(GameObject))) as GameObject;
        RankPopUp popUp = pop.GetComponent<RankPopUp>();
        // RankPopUp calls ChangeRank back on this panel when another ranking is picked.
        popUp.Init(this, listResponse);
        SceneController.GetInstance().PushInWindowPopup(pop, Vector3.zero, Vector3.one, null, false);
    }

    private void RankingListResponse(bool success, object data)
    {
        // A failed list request leaves the panel empty; on success the ranking at index 0 is shown
        // and the reply is kept for later ranking changes.
        if (success)
        {
            BELGeneralRankingListResponse response = (BELGeneralRankingListResponse)data;
            InitCurrentRanking(response, 0);
            listResponse = response;
        }
    }

    void InitCurrentRanking(BELGeneralRankingListResponse response, int rankIndex)
    {
        this.rankIndex = rankIndex;
        List<BELGeneralRanking> currentRankResult = response.rankings;
        // Overwrites the group type with the value from the reply; PastResult passes this value
        // on.
        rankingGroupType = response.m_general_ranking_group_type;
        // Tabs are laid out 158 units apart from x = -202, so tab 3 sits at -202 + 3 * 158 = 272;
        // Update and the scroll methods use the same 158 step.
        float startPosX = -202f;
        float padding = 158f;

        label_rankName.text = currentRankResult[rankIndex].name;
        // 获取Tab页数量
        tabCount = currentRankResult[rankIndex].rank_buttons.Count;
        for (int i = 0; i < currentRankResult[rankIndex].rank_buttons.Count; i++)
        {
            GameObject buttonClone = Instantiate(this.typeButton) as GameObject;

            buttonClone.transform.parent = this.typeButton.transform.parent;
            buttonClone.transform.localScale = Vector3.one;
            buttonClone.SetActive(true);
            buttonClone.GetComponentInChildren<UILabel>().color = Color.grey;
            buttonClone.transform.localPosition = new Vector3(startPosX + i * padding, 50, 0);
            buttonClone.GetComponent<RankTypeButton>().SetTypeData(currentRankResult[rankIndex],
                currentRankResult[rankIndex].rank_buttons[i]);
            buttonClone.GetComponent<RankTypeButton>().onSelected = OnTabSelected;

            // 灰色按钮
            if (currentRankResult[rankIndex].rank_buttons[i].page == -1)
            {
                Destroy(buttonClone.GetComponent<BoxCollider>());
                buttonClone.GetComponent<RankTypeButton>().Disable();
            }
            else if (i == 0)
            {
                buttonClone.GetComponent<RankTypeButton>().OnClick();
            }
            else
            {
                buttonClone.GetComponent<RankTypeButton>().UnFocus();
            }
        }

        InitBanner(response);
    }

    void InitBanner(BELGeneralRankingListResponse response)
    {
        // The period label is set only when at least one bound exists; a missing bound shows as
        // five spaces, and dates are month/day without padding, e.g. 3/7 - 3/14.
        if (response.start_at != null || response.end_at != null)
        {
            string startMonth = "     ";
            string endMonth = "     ";
            if (response.start_at != null)
            {
                System.DateTime startTime = TimeStampController.GetTime(response.start_at.ToString());
                startMonth = startTime.Month + "/" + startTime.Day;
            }
            if (response.end_at != null)
            {
                System.DateTime endTime = TimeStampController.GetTime(response.end_at.ToString());
                endMonth = endTime.Month + "/" + endTime.Day;
            }
            label_time.text = LanguageJP.RankingStartTime + startMonth + " - " + endMonth;
        }
        bannerPicName = response.banner_image_resource_name;
        // The loader reports through LoadCompleteHandler, which then removes an ImageDataLoader
        // from this object.
        ImageDataLoader loader = gameObject.AddComponent<ImageDataLoader>();
        loader.sendLoadComplete += LoadCompleteHandler;
        loader.SetImageNameList(new List<string>
                {
                    bannerPicName,
                }, "special_quest/special_quest");
        loader.Load();

    }

    private void LoadCompleteHandler(ImageDataLoader loader, Dictionary<string, Texture> spriteList)
    {
        ImageDataLoader imageLoader = gameObject.GetComponent<ImageDataLoader>();
        if (imageLoader != null)
        {
            Destroy(imageLoader);
        }
        if (spriteList != null)
        {
            // The banner is drawn at 90% of the texture size using integer math, e.g. 600 x 250
            // becomes 540 x 225.
            banner.mainTexture = spriteList[bannerPicName];
            banner.SetDimensions(spriteList[bannerPicName].width*9/10, spriteList[bannerPicName].height * 9 / 10);
        }
    }

    // Tab被选中
    void OnTabSelected(RankTypeButton rankTypebutton)
    {
        // Re-selecting the current tab returns early, so clicking it starts no new request.
        if (current == rankTypebutton)
        {
            return;
        }
        if (current != null)
        {
            current.UnFocus();
        }
        current = rankTypebutton;

        // Reset drops the previous tab's member request and grid before the new request starts in
        // a coroutine.
        Reset();
        StartCoroutine(StartAPI(current));
        springList.enabled = false;
        Invoke("EnableDrag", 0.5f);
    }

    System.Collections.IEnumerator StartAPI(RankTypeButton rankTypebutton)
    {
        // Waits one frame: Destroy in Reset takes effect only at the end of the frame, so the old
        // member logic is gone before a new one is added.
        yield return 1;
        memberLogic = gameObject.AddComponent<BELGeneralRankingMemberLogic>();
        memberLogic.Path = rankTypebutton.rankTypeData.members_path;
        memberLogic.PageSize = rankTypebutton.rankTypeData.members_params.page_size;
        memberLogic.OwnerId = rankTypebutton.rankTypeData.members_params.owner_id;

        // The grid page holds page_size items, matching the request's page size; paging starts at
        // the tab's own page.
        cycleGrid.pageItemCount = rankTypebutton.rankTypeData.members_params.page_size;
        memberLogic.Page = rankTypebutton.buttondata.page;
        memberLogic.ParentOwnerId = rankTypebutton.rankTypeData.members_params.parent_owner_id;
        // This component is reused for every page request; functionDel is swapped per call, so the
        // first page goes to RankingListMemberResponse, later pages to MemberDataResponse and
        // earlier ones to FowardMemberDataResponse.
        memberLogic.functionDel = RankingListMemberResponse;
        memberLogic.launch = true;
    }

    private void RankingListMemberResponse(bool success, object data)
    {
        if (success)
        {
            BELGeneralRankingMemberResponse response = (BELGeneralRankingMemberResponse)data;
            totalMember = response.members_total;
            label_level.text = "RANK " + response._lv;
            // A rank of -1 means the player is outside the ranking: the number and wei are cleared
            // and the out-of-ranking text is shown instead.
            if (response.rank == -1)
            {
                label_rank.text = string.Empty;
                rankout.text = LanguageJP.RankingOut;
                wei.text = string.Empty;
            }
            else
            {
                label_rank.text = response.rank + string.Empty;
                rankout.text = string.Empty;
                wei.text = LanguageJP.Ranking;
            }
            // A null rank_value shows as dashes; otherwise it is parsed as a long and grouped with
            // the current culture's separators, e.g. 1234567 as 1,234,567.
            label_pt.text = response.rank_value == null ? "- - -" : long.Parse(response.rank_value).ToString("N0"); 
            label_unit.text = response.rank_value_unit;

            List<BELGeneralRankingMembers> list = response.members;
            // An empty first page leaves the grid as Reset left it.
            if (list.Count == 0)
            {
                return;
            }



            // InitRank supplies the grid's item objects, which are then filled from this page.
            StartCoroutine(cycleGrid.InitRank((List<GameObject> objList) =>
                {
                    LoadRankData(objList, list);
                }));
        }
        else
        {
        }
    }

    void LoadRankData(List<GameObject> objList, List<BELGeneralRankingMembers> dataList)
    {
        for (var i = 0; i < objList.Count; i++)
        {
            // 超过了列表大小不再显示
            if (i >= dataList.Count)
            {
                objList[i].transform.localPosition = objList[i - 1].transform.localPosition;
            }
            else
            {
                objList[i].GetComponent<RankItem>().LoadData(dataList[i], i);
                objList[i].SetActive(true);
            }
        }
    }

    void OnSpringDown()
    {
        // Requests the next page only while one exists: with PageSize 20 and 45 members, pages 0
        // and 1 pass (20 < 45, 40 < 45), but page 2 stops (60 >= 45).
        if ((memberLogic.Page + 1) * memberLogic.PageSize < totalMember)
        {
            GetListData();
        }
    }

    void GetListData()
    {
        // Page is advanced before launch so the request asks for the next page; the reply is
        // appended through AddNewRankData.
        memberLogic.Page++;
        memberLogic.functionDel = MemberDataResponse;
        memberLogic.launch = true;
    }

    void MemberDataResponse(bool success, object data)
    {
        if (success)
        {
            BELGeneralRankingMemberResponse memberResponse = (BELGeneralRankingMemberResponse)data;
            totalMember = memberResponse.members_total;
            // totalMember is refreshed from each reply so later bounds checks use the latest
            // count.
            StartCoroutine(cycleGrid.AddNewRankData((List<GameObject> objList) =>
                {
                    LoadRankData(objList, memberResponse.members);
                }));
        }
        else
        {
        }
    }

    void OnspringUpEnd()
    {
        // 返回
        if (memberLogic.Page > 0)
        {
            memberLogic.Page--;
            memberLogic.functionDel = FowardMemberDataResponse;
            memberLogic.launch = true;
        }
    }

    void FowardMemberDataResponse(bool success, object data)
    {
        if (success)
        {
            BELGeneralRankingMemberResponse memberResponse = (BELGeneralRankingMemberResponse)data;
            totalMember = memberResponse.members_total;
            StartCoroutine(cycleGrid.SiggleRankPageUp((List<GameObject> objList) =>
                {
                    LoadRankData(objList, memberResponse.members);
                }));
        }
        else
        {
        }
    }

    private void Reset()
    {
        // Blocks dragging of the member list for half a second; EnableDrag turns it back on.
        springList.enabled = false;
        Invoke("EnableDrag", 0.5f);

        // Stopping coroutines also cancels a pending StartAPI and any grid fill still running for
        // the old tab.
        StopAllCoroutines();
        if (memberLogic != null)
        {
            // The callback is cleared before the component is destroyed, so it no longer points at
            // this panel's handlers.
            memberLogic.functionDel = null;
            Destroy(memberLogic);
        }
        this.cycleGrid.Reset();
    }

    private void EnableDrag()
    {
        springList.enabled = true;
    }

    public void PastResult()
    {
        // Opens the past-results screen for the same group id and for the type taken from the
        // latest list reply, and hides the footer.
        GameObject past = Instantiate(Resources.Load("prefab/PastRanking")) as GameObject;
        past.name = "pastranking";
        SceneController.GetInstance().PushPrefabWithName(past, LanguageJP.PastRankingName, true);
        past.GetComponent<PastRankingManager>().SetRangkingIdAndType(rankingGroupId, rankingGroupType);
        SceneController.GetInstance().HideFooter(true);
    }

    void Update()
    {
        // The cast applies to the negated x before integer division by the 158 tab step, e.g. x =
        // -400 gives 400 / 158 = 2.
        tabPageIndex = (int)-scrollView.localPosition.x / 158;
        if (tabPageIndex <= 0) 
        {
            leftArrow.SetActive(false);
        }
        else
        {
            leftArrow.SetActive(true);
        }
        // The right arrow hides once the index plus four reaches tabCount, e.g. with 6 tabs it
        // hides from index 2 on.
        if (tabPageIndex + 4 >= tabCount) 
        {
            rightArrow.SetActive(false);
        }
        else
        {
            rightArrow.SetActive(true);
        }
    }

    public void OnRightScroll()
    {
        // The strip rests at x = -32, and -664 is -32 - 4 * 158, four tabs on. From a later index
        // the target moves four more tabs but is clamped at the last tab: with 6 tabs at index 2,
        // -980 is limited to -32 - 5 * 158 = -822.
        if (tabPageIndex == 0)
        {
            springPanel.target.x = -664;
        }
        else
        {
            int target = -tabPageIndex * 158 - 664;
            int rightLimit = -32 - 158 * (tabCount - 1);
            springPanel.target.x = target < rightLimit ? rightLimit : target;
        }
        springPanel.enabled = true;
    }

    public void OnLeftScroll()
    {
        // Moves back four tabs: -664 - (i - 8) * 158 equals -32 - (i - 4) * 158, so index 6 goes
        // to -348; at index 4 or below, the strip returns to -32.
        if (tabPageIndex <= 4)
        {
            springPanel.target.x = -32; 
        }
        else
        {
            int target = -664 - (tabPageIndex - 8) * 158;
            springPanel.target.x = target;
        }
        springPanel.enabled = true;
    }

}
