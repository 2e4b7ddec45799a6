/*
 * Revives a dead character with an item. Calculation checks that the target's status is Dead, then
 * sets HP, sword-skill points and unit-skill points from the item's revival rates, clears isDead
 * and adds the player back through AddToList. It then has the BattleOrderBallManager on the
 * "Battle" object insert and reset balls, refreshes the skill bars, logs the revival and shows the
 * item effect. The restore helpers overwrite the values rather than adding to them.
 */
using UnityEngine;
using System.Collections.Generic;
using Game;
using Game.Api.Model.BattleResponse.Player;
using GlobalData = Game.GlobalData;

/**
  * @class ResurrectionMedicine
  * @brief 医药品"复活香"
  */
public class ResurrectionMedicine : MedicineBase
{
    /**
     * @function Calculation
     * @brief 医药品"复活香"计算
	 * @param BattlePlayer battleplayer 对象人物
	 * @param BattleItem battleItem 使用item
	 * @return bool 判断是否可用
     */
    public override bool Calculation(BattlePlayer battleplayer, BattleItem battleItem)
    {

        var isCanUse = CheckIsCanUse(battleplayer, battleItem);

        if (isCanUse)
        {
            // revived_hp_rate 増加いのち 残りHP回復割合
            // revived_sword_skill_point_rate 増加剣技ゲージ 残り剣技ポイント回復割合
            // revived_unit_skill_point_rate 増加ユニットゲージ 残りユニットポイント回復割合
            if (battleItem.effect.revived_hp_rate > 0)
            {
                addHp(battleplayer, battleItem.effect.revived_hp_rate);
            }

            if (battleItem.effect.revived_sword_skill_point_rate > 0)
            {
                restore_sword_Point(battleplayer, battleItem.effect.revived_sword_skill_point_rate);
            }
            if (battleItem.effect.revived_unit_skill_point_rate > 0)
            {
                restore_unit_Point(battleplayer, battleItem.effect.revived_unit_skill_point_rate);
            }
            battleplayer.isDead = false;
            battleplayer.AddToList(true);

            // A new ball is inserted before the balls are reset; both calls look up the "Battle"
            // object again.
            GameObject.Find("Battle").GetComponent<BattleOrderBallManager>().InsertNewBall(false);
            GameObject.Find("Battle").GetComponent<BattleOrderBallManager>().reSetBall(false);
            (battleplayer as BattleFriend).UpdateSwordSkillBar();
            BattleLogUtil.AddLog(BattleLogType.REVIVE, true, new string[] { battleplayer.battlePropertyObject.name });
            //创建使用效果
            CreateItemUseEffect(battleplayer, battleItem);
        }
        return isCanUse;
    }

    /**
     * @function CheckIsCanUse
     * @brief 医药品"复活香"使用判断
	 * @param BattlePlayer battleplayer 对象人物
	 * @param BattleItem battleItem 使用item
	 * @return bool 判断是否可用
     */
    public override bool CheckIsCanUse(BattlePlayer battleplayer, BattleItem battleItem)
    {
        bool flag = false;

        //死亡判断
        if (battleplayer.playerStatus == PlayerStatus.Dead)
        {
            flag = true;
        }
        else
        {
            flag = false;
        }

        return flag;
    }

    /**
     * @function addHp
     * @brief 増加いのち
	 * @param BattlePlayer battlePlayer 对象人物
	 * @param double percent　増加によるhp増加值
     */
    void addHp(BattlePlayer battlePlayer, double percent)
    {
        // HP becomes the rate times the maximum, truncated, and is not added to the current value.
        // Rate 0.5 on an 800 maximum gives 400, and a rate above 1 is clamped to the maximum.
        battlePlayer.battlePropertyObject.currentOfHp = (int)(percent * battlePlayer.battlePropertyObject.totalOfHp);

        if(battlePlayer.battlePropertyObject.currentOfHp > battlePlayer.battlePropertyObject.totalOfHp)
        {
            battlePlayer.battlePropertyObject.currentOfHp = battlePlayer.battlePropertyObject.totalOfHp;
        }
    }

    /**
     * @function restore_sword_Point
     * @brief 増加剣技ゲージ
	 * @param BattlePlayer battlePlayer 対象人物
	 * @param double percent 　増加による剣技ポイント增加值
     */
    void restore_sword_Point(BattlePlayer battlePlayer, double percent)
    {
        //是否有剣技
        if (battlePlayer.battlePropertyObject.battleSwordSkill != null)
        {
            // Points are the rate times the shared maximum from the battle response: with a
            // maximum of 100 and rate 0.3, the player gets 30 points and a percent of 0.3.
            battlePlayer.battlePropertyObject.swordSkillPoint = (int)(percent * GlobalData.BattleData.battleResponsData.param.m_skillpointmax.skill_point_max);

            //防止计算偏差
            if(battlePlayer.battlePropertyObject.swordSkillPoint > GlobalData.BattleData.battleResponsData.param.m_skillpointmax.skill_point_max)
            {
                battlePlayer.battlePropertyObject.swordSkillPoint = GlobalData.BattleData.battleResponsData.param.m_skillpointmax.skill_point_max;
            }

            battlePlayer.battlePropertyObject.swordSkillPointPercent = (1d * battlePlayer.battlePropertyObject.swordSkillPoint) / GlobalData.BattleData.battleResponsData.param.m_skillpointmax.skill_point_max;
        }
    }


    /**
     * @function restore_unit_Point
     * @brief 増加ユニットゲージ
     * @param BattlePlayer battlePlayer 対象人物
     * @param double percent 増加によるユニットポイント增加值
     */
    void restore_unit_Point(BattlePlayer battlePlayer, double percent)
    { 
        // Unit-skill thresholds are cumulative: level i uses the maximum stored under key i + 1,
        // and each running total is kept in list.
        int totalLevelPoint = 0;
        List<int> list = new List<int>();
        if (battlePlayer.battlePropertyObject.playerBattleUnitSkillList != null)
        {
            for (int i = 0; i < battlePlayer.battlePropertyObject.playerBattleUnitSkillList.Count; i++)
            {
                // Each skill in the list consumes one level entry, so the table needs keys 1 to
                // Count.
                var levelMax = GlobalData.BattleData.battleResponsData.param.m_battleunitskillpointlevelmax_hb[i + 1] as Game.Api.Model.BattleResponse.Param.MBattleUnitSkillPointLevelMax;

                totalLevelPoint += levelMax.unit_skill_point_max;

                list.Add(totalLevelPoint);
            }
            // Level maxima of 100 and 200 give thresholds of 100 and 300. Rate 0.5 then gives 150
            // points and percents of 1 and (150 - 100) / 300, about 0.17.
            battlePlayer.battlePropertyObject.unitSkillPoint = (int)(totalLevelPoint * percent);
            battlePlayer.battlePropertyObject.unitSkillPointPercentList = getPercentList(battlePlayer.battlePropertyObject.unitSkillPoint, list);
            (battlePlayer as BattleFriend).UpdataUnitSkillBar();
        }
    }

    /// <summary>
    /// Builds one fill ratio per level. A level whose threshold is reached gets 1, and an unreached
    /// first level gets points over its threshold. An unreached later level gets the points past
    /// the previous threshold, divided by its own cumulative threshold.
    /// </summary>
    List<double> getPercentList(int currmentPoint, List<int> unitSkillPointList)
    {
        List<double> percentList = new List<double>();
        for (int i = 0; i < unitSkillPointList.Count; i++)
        {
            if (currmentPoint >= unitSkillPointList[i])
            {
                percentList.Add(1);
            }
            else
            {
                if (i == 0)
                {
                    percentList.Add((1d * currmentPoint) / unitSkillPointList[i]);
                }
                else
                {
                    double diffPoint = currmentPoint - unitSkillPointList[i - 1];
                    // Points below the previous threshold clamp to 0, so a level after an unfilled
                    // one shows empty.
                    if (diffPoint < 0)
                    {
                        diffPoint = 0;
                    }
                    percentList.Add(diffPoint / unitSkillPointList[i]);
                }
            }
        }

        return percentList;
    }

}
