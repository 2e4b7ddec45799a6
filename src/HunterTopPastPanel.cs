/*
 * Shows a ranking group's latest result followed by a list of past results. Init attaches a
 * BELGeneralRankingGroupListLogic asking for five groups with detail, and points its callback at
 * OnGroupListResponse. The response's first group fills lastResult. Each later group becomes a
 * copy of resultPrefab, stacked downward. Awake swaps the boss battle atlas, and the header style
 * is applied 0.1 s after each enable.
 */
using System.Linq;
using UnityEngine;
using Game.Api;
using Game.BusinessEntities;
using Game.Language;
using Game.Scene;
using Game.Scene.Common;
using Game.Util;

public class HunterTopPastPanel : MonoBehaviour
{
	public HunterTopRankResult lastResult;
	public GameObject resultPrefab;
	public GameObject noneRankinfo;
	public UILabel resultText;
	public UITexture bgUp;
	public UITexture bgBottom;

	private BELGeneralRankingGroupListResponse groupResponse;
	
	void Awake () {
		var atlas = Resources.Load<UIAtlas>("images/ui_image/BossBattle/BossBattleMap");
		atlas.replacement = SceneCommon.BOSS_BATTLE_ATLAS;
	}
	
	void OnEnable () {
		Invoke("SetHeader", 0.1f);
	}
	
	void Start () {
		bgUp.mainTexture = BossBattlePage.GetTexture("map_inactive_top");
		bgBottom.mainTexture = BossBattlePage.GetTexture("map_inactive_bottom");
	}

	void SetHeader () {
		SceneController.GetInstance().SetHeaderStyle(global::Game.Scene.HeaderStyle.OnlyReturnStyle);
	}

	public void Init(int groupType, int groupId, string resultString)
	{
		BELGeneralRankingGroupListLogic logic = gameObject.AddComponent<BELGeneralRankingGroupListLogic>();
		logic.MGeneralRankingGroupType = groupType;
		logic.MGeneralRankingGroupId = groupId;
		// Count is set to 5, along with the group type, id, detail flag and callback, before
		// launch is set to true.
		logic.Count = 5;
		logic.is_detail = true;
		logic.functionDel = OnGroupListResponse;
		logic.launch = true;
		resultText.text = resultString;
	}

	private void OnGroupListResponse(bool isSuccess, object response)
	{
		groupResponse = (BELGeneralRankingGroupListResponse)response;

		// With fewer than two groups, there are no past entries to list, so the empty-state object
		// is shown.
		if(groupResponse.groups.Count < 2)
		{
			noneRankinfo.SetActive(true);
		}
		else
		{
			noneRankinfo.SetActive(false);
		}
		BEPlayerInfo playerInfo = BEPlayerInfoManager.GetPlayerInfo(true);
		var allParty = BEPlayerInfoManager.GetAllPartyInfoForPlayer(playerInfo);
		var party = allParty[playerInfo.partyIndex];
		// The party member at partyPosition 0 is shown in lastResult's item; if no member has that
		// position, the item is left as it was.
		for(int i = 0; i < party.Count; i++)
		{
			if(party[i].partyPosition == 0)
			{
				lastResult.item.SetItemData(party[i], ItemType.Character, SortType.Default);
				break;
			}
		}
		lastResult.Init(groupResponse.groups[0]);
		
		ShowPastPanel();
	}

	private void ShowPastPanel()
	{
		// The loop starts at 1 because group 0 is already shown in lastResult.
		for(int i = 1; i < groupResponse.groups.Count; i++)
		{
			GameObject pastState = (GameObject) Instantiate(resultPrefab);
			pastState.transform.parent = resultPrefab.transform.parent;
			// Rows step down 100.7 units each: i=1 sits at y 0, i=2 at -100.7, and i=3 at -201.4.
			pastState.transform.localPosition = new Vector3(0, (1 - i) * 100.7f, 0);
			pastState.transform.localScale = Vector3.one;
			pastState.SetActive(true);
			pastState.GetComponent<HunterTopRankResult>().Init(groupResponse.groups[i]);
		}
	}
}
