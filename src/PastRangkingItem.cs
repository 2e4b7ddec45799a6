/*
 * Fills one row of the past rankings list from a ranking group: its name, its period as month/day,
 * and an in-period marker.
 */
using UnityEngine;

using Game.MasterEntities;
using Game.Language;
using Game.BusinessEntities;
using Game.Api.Model;
using Game.Scene;
using Game.Util;
using Game.Scene.Common;
using System;
using Game.Scene.Shop;

public class PastRangkingItem : MonoBehaviour {

    public UILabel name;
    public UILabel time;
    public UILabel intime;

    public BELGeneralRankingGroup groupitemdata;

    public void SetData(BELGeneralRankingGroup groupitemdata)
    {
		this.groupitemdata = groupitemdata;

		if (groupitemdata.name != null)
        {
            name.text = groupitemdata.name.ToString();
        }

        // The marker is hidden first and shown only when the server time falls strictly inside the
        // group's period.
        intime.gameObject.SetActive(false);

        if (groupitemdata.start_at != null && groupitemdata.end_at != null)
        {
            string startat = "     ";
            string endat = "     ";
			// Both times are parsed from their string form, and only month and day are shown, as
			// "M/D - M/D".
			System.DateTime starttime = TimeStampController.GetTime(groupitemdata.start_at.ToString());
            startat = starttime.Month.ToString() + "/" + starttime.Day.ToString();
			System.DateTime endtime = TimeStampController.GetTime(groupitemdata.end_at.ToString());
            endat = endtime.Month.ToString() + "/" + endtime.Day.ToString();
            this.time.text = startat + " - " + endat;

            var now = TimeStampController.GetTime(TimeStampController.getServerNowTime().ToString());
            if (now > starttime && now < endtime)
            {
				intime.gameObject.SetActive(true);
            }
        }
    }
}
