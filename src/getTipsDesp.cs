/*
 * Picks a random load tip for a view category, weighted by each entry's appearance value among
 * entries active at the server time; tutorial players use time 1 instead. The result is stored in
 * the static text field and returned.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Game.Util;
using Game.GlobalData;
using Game.MasterEntities;
using Game.Scene.Tutorial;

public class  getTipsDesp: MonoBehaviour
{
    public static string text;

    public static string GetTipsDes(int viewCategoryID)
	{
        List<MLoad> mloadList = new List<MLoad>();

        mloadList = MasterData.GetMLoadList();

        int[] mloadIndex = new int[mloadList.Count];
        int length = 0;
        int totalAppearance = 0;
        float ratio;

        int serverNowTime = TutorialController.getInstance().isTutorialPlayer() ? 1 : TimeStampController.getServerNowTime();

        for (int i = 0; i < mloadList.Count; i++)
        {
            if (mloadList[i] != null && viewCategoryID == mloadList[i].view_category_id)
            {
                if (mloadList[i].start_at > serverNowTime || mloadList[i].end_at < serverNowTime)
                {
                    continue;
                }
                totalAppearance += mloadList[i].appearance;
                mloadIndex[length] = i;
                length++;
            }
        }

        // Cumulative weights are scaled to 0..100. With appearances 30 and 70, ratio is 1, and a
        // random 45 passes 30 at the first entry and reaches 100 at the second, so the second
        // entry is chosen.
        ratio = 100.0f / totalAppearance;

        float randomValue = UnityEngine.Random.Range(0.0f, 100.0f);

        int announceRatio = 0;

        for (int j = 0; j < length; j++)
        {
            if (announceRatio * ratio <= randomValue)
            {
                announceRatio += mloadList[mloadIndex[j]].appearance;
                if (announceRatio * ratio >= randomValue)
                {
                    text = mloadList[mloadIndex[j]].disp_text;
                }
            }
        }

        return text;
    }
}
