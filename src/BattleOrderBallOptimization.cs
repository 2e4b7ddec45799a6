/*
 * Chooses an order of elemental colors for a row of battle-order balls. Registered balls keep
 * their color, and empty slots are filled from the colors of unregistered players. Callers set
 * both inputs, call Update, then read colors through GetColorAtIndex. Update rotates the
 * registered colors so the first non-zero entry leads and repeats at the end, then tries every
 * ordering of the player colors in the empty slots. It keeps each filled list whose neighbouring
 * colors pass Judgement, and firstBallIndex lets reads undo the rotation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BattleOrderBallOptimization
{
    public const int COLOR_VARIATION = 3;
    private List<BallColor> registeredList;
    private List<BallColor> unregisteredList;
    private List<BallColor> firstHeadConvertedList;
    private List<List<BallColor>> combinationLists;
    private List<List<BallColor>> judgedLists;
    /// <summary>
    /// Index of the first registered entry with a non-zero value, or -1 if there is none. Update
    /// writes it and ConvertToRawList reads it, so it must match the current judgedLists.
    /// </summary>
    private int firstBallIndex;

    public BattleOrderBallOptimization()
    {

    }

    public void SetRegisteredBattleOrderBalls(List<BattleOrderBall> battleOrderBallList)
    {
        registeredList = new List<BallColor>();
        foreach(BattleOrderBall battleOrderBall in battleOrderBallList)
        {
            if(battleOrderBall.battleOrderBallStatus != BattleOrderBallStatus.NONE)
            {
                registeredList.Add((BallColor)battleOrderBall.elementalID);
            }
            else
            {
                registeredList.Add(BallColor.NONE);
            }
        }
    }

    public void SetUnregisteredPlayerCharacters(List<BattlePlayer> battleplayers)
    {
        unregisteredList = new List<BallColor>();
        foreach(BattlePlayer battlePlayer in battleplayers)
        {
            unregisteredList.Add((BallColor)battlePlayer.battlePropertyObject.elementalID);
        }
    }

    public void Update()
    {
        firstHeadConvertedList = ConvertToCustomList(registeredList);
        combinationLists = GetAllCombinations(unregisteredList);
        judgedLists = ExecuteJudgement(combinationLists, firstHeadConvertedList);
    }

    /// <summary>
    /// Each call draws a new random candidate, so two calls can read from different lists. The
    /// index is in the original ball order and must be below the registered count. Returns NONE
    /// when no candidate passed Judgement, including when no unregistered colors were given.
    /// </summary>
    public BallColor GetColorAtIndex(int index)
    {
        if(judgedLists.Count == 0)
        {
            return BallColor.NONE;
        }
        List<BallColor> chosenList = judgedLists[UnityEngine.Random.Range(0, judgedLists.Count)];
        List<BallColor> convertedList = ConvertToRawList(chosenList);

        return convertedList[index];
    }

    /// <summary>
    /// Appends entries 0..firstBallIndex after the rotated list, so the leading entry also closes
    /// the list and Judgement compares the last entry with it. Example: [A,B,C,D] with index 1
    /// gives [B,C,D] + [A,B] = [B,C,D,A,B], one longer than the input.
    /// </summary>
    private List<BallColor> ConvertToCustomList(List<BallColor> registeredList)
    {
        firstBallIndex = GetFirstBallIndex(registeredList);
        if(firstBallIndex != -1)
        {
            List<BallColor> headlist = registeredList.Skip(firstBallIndex).Take(registeredList.Count).ToList();
            List<BallColor> tailList = registeredList.Skip(0).Take(firstBallIndex + 1).ToList();
            headlist.AddRange(tailList);

            return headlist;
        }

        return registeredList;
    }

    /// <summary>
    /// Undoes ConvertToCustomList on a list of length n+1. Example: n=4, index 1, [B,C,D,A,B]:
    /// Skip(3).Take(1) gives [A] and Take(3) gives [B,C,D], so the result is [A,B,C,D]. With index
    /// 0, Take(0) yields nothing and the first n entries are kept.
    /// </summary>
    private List<BallColor> ConvertToRawList(List<BallColor> chosenList)
    {
        if(firstBallIndex != -1)
        {
            List<BallColor> headlist = chosenList.Skip(chosenList.Count - firstBallIndex - 1).Take(firstBallIndex).ToList();
            List<BallColor> tailList = chosenList.Skip(0).Take(chosenList.Count - firstBallIndex - 1).ToList();
            headlist.AddRange(tailList);

            return headlist;
        }

        return chosenList;
    }

    private int GetFirstBallIndex(List<BallColor> unregisteredlist)
    {
        for(int i = 0; i < unregisteredlist.Count; i++)
        {
            if((int)unregisteredlist[i] != 0)
            {
                return i;
            }
        }
        return -1;
    }

    private List<List<BallColor>> ExecuteJudgement(List<List<BallColor>> combinationlists, List<BallColor> firstheadconvertedlist)
    {
        List<List<BallColor>> judgedLists = new List<List<BallColor>>();

        foreach(List<BallColor> combinationList in combinationlists)
        {
            // Copy list.
            List<BallColor> outPutList = new List<BallColor>(firstheadconvertedlist);

            // j walks the permutation, filling NONE slots from left to right in its order. Surplus
            // NONE slots stay NONE and surplus colors are dropped.
            int j = 0;
            for(int i = 0; i < outPutList.Count; i++)
            {
                if(outPutList[i] == BallColor.NONE && j < combinationList.Count)
                {
                    outPutList[i] = combinationList[j];
                    j++;
                }
            }

            bool isJudged = Judgement(outPutList);

            if(isJudged)
            {
                judgedLists.Add(outPutList);
            }
        }

        return judgedLists;
    }

    /// <summary>
    /// Rejects the list when any neighbour pair gives (prev - next + 3) % 3 == 2. Example: 1 then 2
    /// gives 2 and is rejected, while 2 then 1 gives 1 and equal neighbours give 0, both accepted.
    /// Index 0 is read first, so the list needs at least one entry.
    /// </summary>
    private bool Judgement(List<BallColor> combinedlist)
    {
        BallColor color = combinedlist[0];
        for(int i = 1; i < combinedlist.Count; i++)
        {
            if(((int)color - (int)combinedlist[i] + COLOR_VARIATION) % COLOR_VARIATION == 2)
            {
                return false;
            }
            color = combinedlist[i];
        }
        return true;
    }

    /// <summary>
    /// Yields every ordering by position, n! lists for n entries. Equal colors are not merged, so
    /// [1,2,2] gives 6 lists with repeats, and an empty input gives none.
    /// </summary>
    private List<List<BallColor>> GetAllCombinations(List<BallColor> registeredlist)
    {
        int listCount = registeredlist.Count;
        List<int> emptyList = new List<int>();
        List<int> currentList = new List<int>();
        List<List<int>> allList = new List<List<int>>();
        Cycle(0, listCount - 1, registeredlist.ToInt(), emptyList, currentList, allList);
        return allList.Select(l => l.ToBallColor()).ToList();
    }

    /// <summary>
    /// Depth is the slot being filled, and indexes already placed are skipped. At depth == maxDepth
    /// the finished list goes to allList. usedIndex and currentList are copied before recursing, so
    /// sibling branches never share them.
    /// </summary>
    private void Cycle(int depth, int maxDepth, List<int> rawList, List<int> usedIndex,  List<int> currentList, List<List<int>> allList)
    {
        for(int i = 0; i < rawList.Count; i++)
        {
            if(usedIndex.Contains(i))
            {
                continue;
            }

            List<int> usedIntList = new List<int>();
            if(usedIntList.Contains(rawList[i]))
            {
                continue;
            }

            if(depth < maxDepth)
            {
                usedIntList.Add(rawList[i]);

                List<int> newUsedIndex = new List<int>(usedIndex);
                newUsedIndex.Add(i);
                List<int> newlist = new List<int>(currentList);
                newlist.Add(rawList[i]);

                Cycle(depth + 1, maxDepth, rawList, newUsedIndex, newlist, allList);
            }
            else
            {
                usedIntList.Add(rawList[i]);

                List<int> newlist = new List<int>(currentList);
                newlist.Add(rawList[i]);
                allList.Add(newlist);
            }
        }
    }

    /// <summary>
    /// Logs a header with the label and count, then all entries on one line joined by arrows.
    /// </summary>
    public void DebugCheckList(List<BallColor> list, string output)
    {
        string debugText = string.Empty;

        foreach(BallColor ballColor in list)
        {
            debugText += $"=> {ballColor} =";
        }

        Debug.Log($"{output} =============== {list.Count}");
        Debug.Log(debugText);
    }

    public void DebugCheckListInt(List<int> list, string output)
    {
        string debugText = string.Empty;

        foreach(int ballColor in list)
        {
            debugText += $"=> {ballColor} =";
        }

        Debug.Log($"{output} =============== {list.Count}");
        Debug.Log(debugText);
    }
}
