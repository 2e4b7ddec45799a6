/*
 * Fills one ranking row from a group, always reading its first ranking entry. That entry supplies
 * the value, the rank or a status text, and the unit, while the group supplies the name and the
 * period dates. Init stores the group, and OnDetailClicked uses the stored group's id to open a
 * ranking panel. Init must therefore run before any detail click.
 */
using System;
using Game.BusinessEntities;
using Game.Language;
using Game.Scene;
using Game.Scene.Common;
using Game.Util;
using UnityEngine;

public class HunterTopRankResult : MonoBehaviour
{
	public ListItem item;
	public UILabel name;
	public UILabel pt;
	public UILabel rank;
	public UILabel wei;
	public UILabel period;
	public UILabel ptUnit;
	
	private BELGeneralRankingGroup rankingGroup;
	
	public void OnDetailClicked()
	{
		GameObject rankingObject = (GameObject)Instantiate(Resources.Load("prefab/rankingPanel"));
		rankingObject.GetComponent<RankPanel>().SetGroupId(rankingGroup.m_general_ranking_group_id);
		SceneController.GetInstance().PushPrefabWithName(rankingObject, LanguageJP.RankingTitle, true);
		SceneController.GetInstance().HideFooter(true);
	}

	public void Init(BELGeneralRankingGroup group)
	{
		rankingGroup = group;
		name.text = group.name;
		// A null value shows "- - -"; otherwise the string is parsed as a long and printed with
		// N0, so "1234567" becomes "1,234,567" in a culture that uses commas.
		pt.text = group.rankings[0].rank_value == null ? "- - -"  : long.Parse(group.rankings[0].rank_value).ToString("N0");
		// An executing summary takes precedence over the rank, and a rank of -1 shows the
		// out-of-ranking text instead of a number.
		if(group.is_summary_executing)
		{
			rank.text = string.Empty;
			wei.color = Color.white;
			wei.text = "[ff0054]" + LanguageJP.RankingCalculating;
		}
		else if(group.rankings[0].rank == -1)
		{
			rank.text = string.Empty;
			wei.color = Color.white;
			wei.text = LanguageJP.RankingOut;
		}
		else
		{
			rank.text = group.rankings[0].rank + string.Empty;
			wei.text = LanguageJP.Ranking;
		}
		ptUnit.text = group.rankings[0].rank_value_unit;
		
		// The period label is written only if at least one date exists; a missing side stays as
		// five spaces, and dates print as month/day without padding, such as 3/5.
		if(group.start_at != null || group.end_at != null)
		{
			string startDate = "     ";
			string endDate = "     ";
			if(group.start_at != null)
			{
				DateTime start = TimeStampController.GetTime(group.start_at.ToString());
				startDate = start.Month + "/" + start.Day;
			}
			if(group.end_at != null)
			{
				DateTime end = TimeStampController.GetTime(group.end_at.ToString());
				endDate = end.Month + "/" + end.Day;
			}
			period.text = LanguageJP.RankingStartTime + startDate + " - " + endDate;
		}
	}

}
