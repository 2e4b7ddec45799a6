/*
 * Lists past ranking groups and opens a ranking panel for the one that is tapped. The group id and
 * type must be set with SetRangkingIdAndType before Start. Start then sends a list request through
 * an added logic component. On success the component is removed and one row is built per group.
 * Each row's click handler reads the group back from that row.
 */
using UnityEngine;

using Game.MasterEntities;
using Game.Language;
using Game.BusinessEntities;
using Game.Api.Model;
using Game.Scene;
using Game.Util;
using Game.Scene.Common;

public class PastRankingManager : MonoBehaviour
{


    public GameObject prefab;

    public UIGrid parentgird;

    int MGeneralRankingGroupId;
int MGeneralRankingGroupType;

    // Use this for initialization
    void Start()
    {
        SceneController.GetInstance().SetHeaderStyle(HeaderStyle.NormalStyle);
		SceneController.GetInstance().onMoveInStart += ViewMoveInStart;
        RequestApi();
    }
    void RequestApi()
    {
        // The request is set up on a component added to this object, and PastRankingListResponse
        // receives the reply.
        var logic = gameObject.AddComponent<BELGeneralRankingGroupListLogic>();
        logic.functionDel = PastRankingListResponse;

        logic.MGeneralRankingGroupId = this.MGeneralRankingGroupId;

        logic.MGeneralRankingGroupType = MGeneralRankingGroupType;

        // Asks for five groups, with detail.
        logic.Count = 5;

        logic.is_detail = true;
        // Set last, after all the request parameters are filled in.
        logic.launch = true;
    }

    public void SetRangkingIdAndType(int ID, int  type)
    {
        MGeneralRankingGroupId = ID;
        MGeneralRankingGroupType = type;

    }

    

    /// <summary>
    /// A failed request leaves the list empty and shows nothing.
    /// </summary>
    void PastRankingListResponse(bool success, object data)
    {
        if (success)
        {
            var logic = gameObject.GetComponent<BELGeneralRankingGroupListLogic>();
            if (logic != null)
            {
                Destroy(logic);
            }
            BELGeneralRankingGroupListResponse res = data as BELGeneralRankingGroupListResponse;
            InitData(res);
        }
        else
        {
        }
    }
    private void InitData(BELGeneralRankingGroupListResponse data)
    {
        for (int i = 0; i < data.groups.Count; i++)
        {
           var go = Instantiate(prefab) as GameObject;
                go.name = "monsterlitem";
                go.transform.parent = parentgird.transform;
                go.transform.localScale = Vector3.one;
                go.transform.localPosition = Vector3.zero;
                go.gameObject.SetActive(true);
                var pastitem = go.GetComponent<PastRangkingItem>();
           // The handler reads the group from the clicked row's PastRangkingItem, so no per-row
           // state is kept here.
           UIEventListener.Get(go).onClick += PastRankingItemClick;

            pastitem.SetData(data.groups[i]);
            
        }
        // Asks the grid to lay out its new children on its next update.
        parentgird.repositionNow = true;
    }
    void PastRankingItemClick(GameObject go )
    {
        var data = go.GetComponent<PastRangkingItem>().groupitemdata;
        
        GameObject prefab = Instantiate(Resources.Load("prefab/rankingPanel")) as GameObject;
        // Passes only the group id on to the ranking panel.
        prefab.GetComponent<RankPanel>().SetGroupId(data.m_general_ranking_group_id);
        SceneController.GetInstance().PushPrefabWithName(prefab, LanguageJP.RankingTitle, true);
        SceneController.GetInstance().HideFooter(true);
    }

    public void ViewMoveInStart(GameObject go)
    {


        if (go != gameObject)
        {
            return;
        }
        SceneController.GetInstance().SetMainBackgroundImageType(MainBackGroundImageType.CommonBgWithRotate, false, 0);
    }

	void OnDestroy()
	{
		if (SceneController.sharedInstance == null)
		{
			return;
		}
		SceneController.GetInstance().onMoveInStart -= ViewMoveInStart;
	}
}
