/*
 * Heals a living, wounded character by a share of maximum HP. Calculation first runs CheckIsCanUse
 * and, only on success, applies the heal through addHp, shows the item effect and plays a sound.
 * It returns the same bool, so the caller can tell whether the item was used.
 */
using UnityEngine;
using Game.Scene.Common;
using Game.Api.Model.BattleResponse.Player;

/**
  * @class BackOfLiveMedicine
  * @brief 医药品"生色之素"
  */
public class BackOfLiveMedicine : MedicineBase
{
    /**
     * @function Calculation
     * @brief 医药品"生色之素"计算
	 * @param BattlePlayer battleplayer 对象人物
	 * @param BattleItem battleItem 使用item
	 * @return bool 判断是否可用
     */
    public override bool Calculation(BattlePlayer battleplayer, BattleItem battleItem)
    {
        var isCanUse = CheckIsCanUse(battleplayer, battleItem);

        if (isCanUse)
        {
            //增加いのち
            addHp(battleplayer, battleItem.effect.heal_rate);
            //创建使用效果
            CreateItemUseEffect(battleplayer, battleItem);
            //创建音效
            CriAtomSourceCreator csc = new CriAtomSourceCreator();
            csc.CreateSE("SE_040001");
        }

        return isCanUse;
    }

    /**
     * @function CheckIsCanUse
     * @brief 医药品"生色之素"使用判断
	 * @param BattlePlayer battleplayer 对象人物
	 * @param BattleItem battleItem 使用item
	 * @return bool 判断是否可用
     */
    public override bool CheckIsCanUse(BattlePlayer battleplayer, BattleItem battleItem)
    {
        bool flag = false;

        // Dead characters and characters already at full HP both yield false, so the item is not
        // spent on them.
        if (battleplayer.playerStatus != PlayerStatus.Dead)
        {

            if (battleplayer.battlePropertyObject.currentOfHp < battleplayer.battlePropertyObject.totalOfHp)
            {
                flag = true;
            }
            else
            {
                flag = false;
            }
        }

        return flag;

    }

    /**
     * @function addHp
     * @brief 增加いのち
	 * @param BattlePlayer battlePlayer 对象人物
	 * @param double percent 百分比
     */
    void addHp(BattlePlayer battlePlayer, double percent)
    {
        // The heal is heal_rate times maximum HP, cut to an int and capped at the missing HP. With
        // 1000 maximum, 900 current and rate 0.3, hp is 300; 900 + 300 exceeds 1000, so realValue
        // is 100.
        var hp = percent * battlePlayer.battlePropertyObject.totalOfHp;
        int realValue = 0;

        if (battlePlayer.battlePropertyObject.currentOfHp < battlePlayer.battlePropertyObject.totalOfHp)
        {
            if (battlePlayer.battlePropertyObject.currentOfHp + (int)hp <= battlePlayer.battlePropertyObject.totalOfHp)
            {
                realValue = (int)hp;
            }
            else
            {
                realValue = battlePlayer.battlePropertyObject.totalOfHp - battlePlayer.battlePropertyObject.currentOfHp;
            }
        }

        // The log entry and the green floating number appear only for a positive amount; realValue
        // stays 0 at full HP or when the rate truncates to nothing.
        if (realValue > 0)
        {
            BattleLogUtil.AddLog(BattleLogType.RECV, true, new string[] { battlePlayer.battlePropertyObject.name, realValue.ToString() });
            //显示获取生命数值
            BattleScoreValue score = battlePlayer.gameObject.AddComponent<BattleScoreValue>();
            score.ShowScoreValue(realValue, battlePlayer.gameObject, new Color(0.23f, 0.89f, 0.22f, 1f));
        }
        // The negated amount is passed to ChangeLife even when it is 0.
        battlePlayer.ChangeLife(-realValue);
    }

}
