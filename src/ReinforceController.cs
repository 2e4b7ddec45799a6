/*
 * Runs enemy reinforcement waves, after SetReinforceCount has set how many waves remain. When
 * checkIsReinforce finds the enemies on the field at or below
 * reinforce_execute_remaining_monster_number and reinforcements are left, it plays the wave effect
 * and sound and takes this wave's share of the reinforcement list. It adds those monsters one by
 * one into random free positions among four, paced by the drop manager's timer, then calls back
 * true. Otherwise it calls back false at once.
 */
using UnityEngine;
using Game.Api.Model.BattleResponse.Battle;
using Game.Api.Model.BattleResponse.Player;
using System.Collections.Generic;
using Game.Language;
using Game.GlobalData;

public class ReinforceController : MonoBehaviour {
    int reinforceCount;
    List<int> intList;
    int randomCount;
    int endIndex;
    int addCount;
    /// <summary>
    /// The wave count as first set; together with addCount, the number of waves already run, it
    /// fixes which slice of the reinforcement list a wave takes.
    /// </summary>
    int totelCount;
    List<BattlePlayer> reinforce_monsters;
    /// <summary>
    /// Monsters to add in the current wave; reinNumber is the index of the next one to add.
    /// </summary>
    int count;
    int reinNumber;
    float timeNum;
    public void SetReinforceCount(int value){
        reinforceCount = value;
        totelCount = value;
    }

    Game.BusinessEntities.BELGeneralAPILogic.FunctionDel callBackFun = null;
    public bool checkCanBeReinforce(List<BattlePlayer> _reinforce_monsters){
        if(reinforceCount > 0 && _reinforce_monsters != null && _reinforce_monsters.Count > 0)
        {
            // Same test as checkIsReinforce, plus a non-empty list, but without side effects.
            if(BattleDataManager.GetInstance().EnemiesList.Count <= BattleDataManager.GetInstance().reinforce_execute_remaining_monster_number() && BattleDataManager.GetInstance().Get_reinforce_last_count() > 0)
            return true;
            return false;
        }
        return false;
    }

    /// <summary>
    /// 检查是否为增援状态并处理，必须在敌人列表就绪之后调用
    /// </summary>
    /// <param name="_reinforce_monsters">增援怪物列表</param>
    public void checkIsReinforce(List<BattlePlayer> _reinforce_monsters, Game.BusinessEntities.BELGeneralAPILogic.FunctionDel _callBack){
        callBackFun = _callBack;
        if(reinforceCount > 0 && _reinforce_monsters != null)
        {
            if(BattleDataManager.GetInstance().EnemiesList.Count <= BattleDataManager.GetInstance().reinforce_execute_remaining_monster_number() && BattleDataManager.GetInstance().Get_reinforce_last_count() > 0)
            {
                //播放增援动画
                GameObject obj = Game.Scene.Common.InstantiateUtil.InstantiateObject("ReinforceShow", "prefab/uniswf", new Vector3(-320f, 580f, 0f), Vector3.one, GameObject.Find("UIContainer").transform);
                obj.layer = 8;
                UniswfMovieClip clip = obj.AddComponent<UniswfMovieClip>();
                clip.Create("BattleUI.swf:new_enemy");
                new Game.Scene.Common.CriAtomSourceCreator().CreateSE("SE_010043");

                reinforce_monsters = GetCurBattlePlayerList(_reinforce_monsters);
                //从空位置中随机选择
                int[] intArray = new int[]{0, 1, 2, 3};
                intList = new List<int>();
                for(int i = 0; i < BattleDataManager.GetInstance().EnemiesList.Count; i ++)
                {
                    // Each enemy's positionID (0 to 3) marks its slot as taken: with enemies at 0
                    // and 2, intList becomes {1, 3} and count starts at 2.
                    intArray[BattleDataManager.GetInstance().EnemiesList[i].positionID] = -1;
                }
                count = 4 - BattleDataManager.GetInstance().EnemiesList.Count;
                for(int i = 0; i < intArray.Length; i ++)
                {
                    if(intArray[i] != -1)
                        intList.Add(intArray[i]);
                }
                endIndex = intList.Count - 1;
                // A wave never adds more monsters than its slice holds.
                if(count > reinforce_monsters.Count) count = reinforce_monsters.Count;
                //战斗日志 -------------
                BattleLogUtil.AddLog(BattleLogType.SYSTEM, true);
                //给当前增援调用的关口设置怪物出战总数
                addCount ++;
                // The wave is spent before any monster is added, so a repeat call sees one fewer
                // wave.
                reinforceCount --;
                //清空BattleOrderBallManager里保存的怪物，需要为增援完成以后重新添加怪物
                GameObject.Find("Battle").GetComponent<BattleOrderBallManager>().battleEnemyOrderBallList = new List<BattleOrderBall>();
                // Subscribed before the first add, so that with count 0 that add unsubscribes it and
                // calls back once. The timer adds the rest about every 0.3 seconds, then unsubscribes.
                BattleEnemyDropManager.getTimer().timeUp += timeUpHandle;
                addToList();
            }
            else{_callBack(false, null);}
        }
        else{
            _callBack(false, null);
        }
    }

    void addToList(){
        // Each call adds one monster. The call after the last one resets reinNumber to 0, so the
        // next wave starts at the head of its slice, and reports success.
        if(reinNumber < count)
        {
            reinforce_monsters[reinNumber].positionID = GetRandomIndex();
            gameObject.GetComponent<BattleEnemyAddToListController>().AddToList(reinforce_monsters[reinNumber]);
            BattleLogUtil.AddLog(BattleLogType.ENEMY_ADDED, true, new string[]{string.Format(LanguageJP.DLOG_Reinforce, BattleDataManager.GetInstance().EnemiesList.Count, BattleDataManager.GetInstance().reinforce_execute_remaining_monster_number(), reinforce_monsters[reinNumber].name)});
            reinNumber ++; 
        }
        else
        {
            BattleEnemyDropManager.getTimer().timeUp -= timeUpHandle;
            reinNumber = 0;
            if(callBackFun != null)
            {
                callBackFun(true, null);
            }
        }
    }

    void timeUpHandle(float num){
        timeNum += num;
        // Ticks are summed until they pass 0.3. With ticks of 0.2 the sum reaches 0.4 on the
        // second tick, one monster is added and the sum restarts at 0.
        if(timeNum > 0.3f)
        {
            timeNum = 0;
            addToList();
        }
    }

    /// <summary>
    /// 分配给当前关口增援怪物
    /// </summary>
    /// <param name="_reinforce_monsters">总需增援怪物</param>
    private List<BattlePlayer> GetCurBattlePlayerList(List<BattlePlayer> _reinforce_monsters)
    {
        List<BattlePlayer> list = new List<BattlePlayer>();
        // The list is split into totelCount equal slices by integer division: 8 monsters over 3
        // waves gives slices of 2, so the second wave (addCount 1) takes indexes 2 and 3.
        int strat = (_reinforce_monsters.Count / totelCount) * addCount;
        int end = (_reinforce_monsters.Count / totelCount) * (addCount+1);
        if(end > _reinforce_monsters.Count){
            end = _reinforce_monsters.Count;
        }
        for(int i = strat; i < end; i ++)
        {   
            list.Add(_reinforce_monsters[i]);
        }
        return list;
    }

    /// <summary>
    /// 从空位置中不重复地随机获取一个位置
    /// </summary>
    /// <returns>The RandomIndex int.</returns>
    private int GetRandomIndex()
    {
        int returnNum;
        // Integer Random.Range excludes its maximum, so num lies within 0..endIndex. The picked
        // slot is overwritten by the last live entry and the live range shrinks, so no position is
        // returned twice: from {1, 3}, picking index 0 returns 1 and leaves {3}.
        int num = Random.Range(0, endIndex + 1);
        MyDebug.Log("num   ==  "  + num);
        returnNum = intList[num];
        intList[num] = intList[endIndex];
        endIndex --;
        MyDebug.Log("output   ==  "  + returnNum);
        return returnNum;
    }
    /// <summary>
    /// 销毁清除数据
    /// </summary>
    public void Destroy(){
        Object.Destroy(this);
        callBackFun = null;
    }
}
