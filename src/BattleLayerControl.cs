/*
 * Records each battle player's local z position when constructed. Callers can then push any of
 * those players to other z layers and later restore the originals once through Pop. The player
 * cache and the saved positions are fixed at construction and shared by every method, so players
 * added later are ignored.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BattleLayerControl
{
    /// <summary>
    /// Non-null players from the constructor list, in list order.
    /// </summary>
    private List<BattlePlayer> battlePlayerCache;
    /// <summary>
    /// Local z of each cached player at construction time, which Pop restores.
    /// </summary>
    private Dictionary<BattlePlayer, float> positionCache;
    public bool isPopped;

    public BattleLayerControl(List<BattlePlayer> list)
    {
        positionCache = new Dictionary<BattlePlayer, float>();
        battlePlayerCache = new List<BattlePlayer>();
        foreach (BattlePlayer bp in list)
        {
            // Null entries are dropped. A player listed twice makes Dictionary.Add throw
            // ArgumentException.
            if (bp == null)
            {
                continue;
            }
            else
            {
                battlePlayerCache.Add(bp);
                // Only z is saved because only z is ever changed.
                positionCache.Add(bp, bp.transform.localPosition.z);
            }
        }
    }

    public void SetLayerZ(BattlePlayer bp, float layerZ)
    {
        // Players not given to the constructor are left untouched.
        if (bp == null || !battlePlayerCache.Contains(bp))
        {
            return;
        }
        // Vector3 is a struct, so the copy is edited and written back. Assigning to
        // localPosition.z directly would not compile.
        Vector3 tmploc = bp.transform.localPosition;
        tmploc.z = layerZ;
        bp.transform.localPosition = tmploc;
    }

    public void SetLayerZ(List<BattlePlayer> list, float layerZ)
    {
        foreach (BattlePlayer bp in list)
        {
            if (bp == null || !battlePlayerCache.Contains(bp))
            {
                continue;
            }
            Vector3 tmploc = bp.transform.localPosition;
            tmploc.z = layerZ;
            bp.transform.localPosition = tmploc;
        }
    }

    public void SetAllLayerZ(float layerZ)
    {
        foreach (BattlePlayer bp in battlePlayerCache)
        {
            // Unity's == null is also true for destroyed objects, so players destroyed after
            // construction are skipped.
            if (bp == null)
            {
                continue;
            }
            Vector3 tmploc = bp.transform.localPosition;
            tmploc.z = layerZ;
            bp.transform.localPosition = tmploc;
        }
    }

    public void Pop()
    {
        // Pop works once. isPopped is never reset here, so later SetLayerZ calls are not undone by
        // another Pop unless a caller clears the public flag.
        if (isPopped)
        {
            return;
        }
        foreach (BattlePlayer bp in battlePlayerCache)
        {
            if (bp == null)
            {
                continue;
            }
            Vector3 tmploc = bp.transform.localPosition;
            tmploc.z = positionCache[bp];
            bp.transform.localPosition = tmploc;
        }
        isPopped = true;
    }

    private void LayerDebug()
    {
        foreach (BattlePlayer bp in battlePlayerCache)
        {
            if (bp == null)
            {
                continue;
            }
            MyDebug.LogError(bp.name + " : LAYER CONtROLL Z => " + bp.transform.localPosition.z);
        }
        
        // Counts players sitting exactly at z 18000. If two or more share it, every z is logged a
        // second time.
        int zerocount = 0;
        foreach (BattlePlayer bp in battlePlayerCache)
        {
            if (bp == null)
            {
                continue;
            }
            else if (bp.transform.localPosition.z == 18000f)
            {
                zerocount++;
            }
        }

        if (zerocount >= 2)
        {
            foreach (BattlePlayer bp in battlePlayerCache)
            {
                if (bp == null)
                {
                    continue;
                }
                MyDebug.LogError(bp.name + " : LAYER CONtROLL Z => " + bp.transform.localPosition.z);
            }
        }
    }
}
