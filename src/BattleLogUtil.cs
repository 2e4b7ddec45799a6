/*
 * Turns battle log text IDs into lines on the LogPanel. AddLog finds the panel by object name once
 * and caches it, loads the log text table from CSV on first use, picks the success or failure text
 * for the ID and formats it with the given parameters. A non-empty result goes both to the panel
 * and to BattleEnemyDropManager.logStr. The two lookup methods search the same table for an entry
 * tied to an effect category, split by ID range.
 */
using UnityEngine;
using Game.Api.Model.BattleResponse;
using Game.Api.Model.BattleResponse.Player;
using Game.Util;
using Game.Util.CSVFileProcessors;
using Game.GlobalData;

using System.Collections;
using Game.MasterEntities;


public class BattleLogUtil {

    public static LogPanel logPanel;

    public BattleLogUtil()
    {
    }

    /// <summary>
    /// Returns the ID of the first entry with this category and an ID of 2000 or less. Hashtable
    /// order is not defined, so with several matches any one may come back; 0 means no table or no
    /// match.
    /// </summary>
    public static int getLogIdByEffectCategoryAdd(int EffectCategory)
    {
        if (MasterData.battleLogTextHb == null)
            return 0;
        Hashtable hb = MasterData.battleLogTextHb;
        foreach (DictionaryEntry d in hb)
        {
            if (d.Value == null)
                continue;
            MBattleLogText t = (MBattleLogText)d.Value;
            if (t.attached_effect_category_id == EffectCategory && t.ID <= 2000)
                    return t.ID;
        }
        return 0;
    }

    /// <summary>
    /// Same search as above but only for IDs above 2000; 0 again means no table or no match.
    /// </summary>
    public static int getLogIdByEffectCategoryRemove(int EffectCategory)
    {
        if (MasterData.battleLogTextHb == null)
            return 0;
        Hashtable hb = MasterData.battleLogTextHb;
        foreach (DictionaryEntry d in hb)
        {
            if (d.Value == null)
                continue;
            MBattleLogText t = (MBattleLogText)d.Value;
            if (t.attached_effect_category_id == EffectCategory && t.ID > 2000)
                return t.ID;
        }
        return 0;
    }

    public static void AddLog(int id, bool isSuccess, params string[] formatParams)
    {
        // The scene object named LogPanel is looked up only while nothing is cached.
        if (logPanel == null)
        {
            logPanel = GameObject.Find("LogPanel").gameObject.GetComponent<LogPanel>();
        }

        if (MasterData.battleLogTextHb == null)
            MasterData.battleLogTextHb = BattleCsvProcessor.GetBattleLogTextHb();
        string str = string.Empty;
        // ID -1 skips the table and logs the first parameter as is, e.g. AddLog(-1, true, "Hit")
        // logs Hit.
        if (id == -1)
        { 
            str = string.Format("{0}", formatParams);
        }
        else if (MasterData.battleLogTextHb.ContainsKey(id))
        {
            str = isSuccess ? (MasterData.battleLogTextHb[id] as MBattleLogText).success_text : (MasterData.battleLogTextHb[id] as MBattleLogText).failed_text;
            // An ID missing from the table leaves str empty, so nothing is logged for it.
            if (formatParams != null)
            {
                str = string.Format(str, formatParams);
            }
        }
        if (!string.IsNullOrEmpty(str))
        {
            logPanel.addLog(str);
            BattleEnemyDropManager.logStr.Append(str).Append("\n");
        }
    }

    public static void clearLog()
    {
        if (logPanel != null)
        {
            logPanel.clearLog();
        }
    }
}
