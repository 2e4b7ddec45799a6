/*
 * Builds the enemy action order for a battle round. CreateBattleOrderList copies the data
 * manager's alive list and shuffles it, or places chosen monsters at fixed indices for tutorial
 * players. It then blanks every Friend slot with null, records each remaining enemy's position in
 * listOrder and publishes the list back to the manager. The list keeps its full length, so enemy
 * positions count the blanked friend slots.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Game.Scene.Tutorial;

/**
  * @class BattleOrder
  * @brief バトルオーダー類
  */
public class BattleOrder
{
    public List<BattlePlayer> battleFriendsAndEnemiesList;
    private BattleDataManager battleDataManager;


	/**
     * @function CreateBattleOrderList
     * @brief バトルオーダー作成
     * @return void
     */
    public void CreateBattleOrderList()
    {
        battleDataManager = BattleDataManager.GetInstance();

        List<BattlePlayer> list = battleDataManager.AliveList;

        //クローン production
        battleFriendsAndEnemiesList = new List<BattlePlayer>();
        battleFriendsAndEnemiesList.AddRange(list);

        //バトルオーダー発動
        if (TutorialController.getInstance().isTutorialPlayer())
        {
            // The tutorial branch does not shuffle; it only moves chosen monsters to fixed
            // indices.
            RandomArrayTutorial(ref battleFriendsAndEnemiesList);
        }
        else
        {
            RandomArray(ref battleFriendsAndEnemiesList);
        }

        //プレーヤー取り除く
        for (int i = 0; i < battleFriendsAndEnemiesList.Count; i++)
        {
            if (battleFriendsAndEnemiesList[i].playerType == PlayerType.Friend)
            {
                // Friend entries are replaced by null rather than removed, keeping every enemy at
                // its shuffled index.
                battleFriendsAndEnemiesList[i] = null;
            }
            else
            {
                battleFriendsAndEnemiesList[i].listOrder = i;
            }

        }

        battleDataManager.BattleFriendsAndEnemiesList = battleFriendsAndEnemiesList;

    }
	

	/**
     * @function RandomArrayTutorial
     * @brief チュートリアル時、バトルオーダー作成、指定の位置調整するだけです
	 * @param BattlePlayer list バトルオーダーリスト
     * @return void
     */
    public void RandomArrayTutorial (ref List<BattlePlayer> list)
    {
        Hashtable allDic = new Hashtable();

        //第一チュートリアルと第二チュートリアルの位置調整
        if (TutorialController.BattleTime == 1)
        {
            allDic.Add(104051201, 2);
            allDic.Add(102011202, 4);
        }
        else
        {
            allDic.Add(104051201, 3);
            allDic.Add(108041101, 3);
        }

        // Each entry maps a monster id to a target index. The first non-friend with that id that
        // is not already there is swapped into the target, so the target index must lie inside the
        // list.
        foreach (DictionaryEntry entry in allDic)
        {
            int monsterID = (int)entry.Key;
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].playerType != PlayerType.Friend && list[i].battlePropertyObject.id == monsterID && i != (int)entry.Value)
                {
                    BattlePlayer battlePlayer = list[i];

                    list[i] = list[(int)entry.Value];
                    list[(int)entry.Value] = battlePlayer;
                    break;
                }
            }
        }

    }
	
	/**
     * @function RandomArray
     * @brief モンスダー配列順
	 * @param BattlePlayer list バトルオーダーリスト
     * @return void
     */
    public void RandomArray (ref List<BattlePlayer> list)
    {
        System.Random random = new System.Random();

        int index = 0;
        BattlePlayer cacheBattlePlayer;
        for (int i = 0; i < list.Count; i++)
        {
            // Each position swaps with a random index drawn from the whole list, 0 to Count - 1;
            // an index equal to i leaves the entry in place.
            index = random.Next(0, list.Count);
            if (index != i)
            {
                cacheBattlePlayer = list[i];
                list[i] = list[index];
                list[index] = cacheBattlePlayer;
            }

        }
    }
}
