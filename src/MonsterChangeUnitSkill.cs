/*
 * Switches an enemy's special unit or sword skill when one of its configured change conditions is
 * met. Four triggers each feed the current figure into every candidate from getPossibleUnitSkill:
 * damage taken, an enemy death, a character death and a new turn. Each trigger asks
 * checkConditionReach and applies the first passing candidate through changeCurrentUnitSkill
 * before stopping for that monster. The candidates depend on the active change: with none active,
 * the whole list is used, otherwise only the entries after the active one. The single shared
 * instance lives until clearInstance drops it.
 */
using UnityEngine;
using System.Collections.Generic;
using Game.Api.Model.BattleResponse.Battle;
using Game.Api.Model.BattleResponse.Param;

/**
  * @class MonsterChangeUnitSkill
  * @brief monsterが特殊ユニットスキル提供MonsterChangeUnitSkill
  */
public class MonsterChangeUnitSkill
{

    private static MonsterChangeUnitSkill instance = null;

    private MonsterChangeUnitSkill()
    {
    }

    /**
     * @function UnitSkillDamage
     * @brief 被攻撃時判定
     * @param BattlePropertyObject skillMonster 対象オブジェクト
     * @param double damage  被害力
     * @return void
     */
    public void UnitSkillDamage(BattlePropertyObject skillMonster , double damage)
    {
        List<BattleMonsterUnitSkillChange> list = getPossibleUnitSkill(skillMonster);

        if (list == null)
        {
            return;
        }

        foreach (BattleMonsterUnitSkillChange skillChange in list)
        {

            // Damage is truncated to int, and the HP ratio uses float division, so 300 of 1000
            // gives 0.3 rather than 0.
            skillChange.checkMonsterDamageValue((int)damage);
            skillChange.checkRemainedHpRate((float)skillMonster.currentOfHp / (1f * skillMonster.totalOfHp));
            skillChange.checkRemainedHpValue(skillMonster.currentOfHp);
            //条件達成有判断
            if (skillChange.checkConditionReach())
            {
                changeCurrentUnitSkill(skillMonster, skillChange);
                // Only one change is applied per call: the first candidate in list order that
                // reaches its condition.
                break;
            }
        }
    }

    /**
     * @function UnitSkillMonsterDie
     * @brief Monster數判定
     * @return void
     */
    public void UnitSkillMonsterDie()
    {
        foreach (BattlePlayer monster in BattleDataManager.GetInstance().EnemiesList)
        {
            List<BattleMonsterUnitSkillChange> list = getPossibleUnitSkill(monster.battlePropertyObject);

            if (list == null)
            {
                continue;
            }
            foreach (BattleMonsterUnitSkillChange skillChange in list)
            {
                // Every enemy is checked against the enemy count at the moment of the call.
                skillChange.checkRemainedMonsterNum(BattleDataManager.GetInstance().EnemiesList.Count);
                //条件達成有判断
                if (skillChange.checkConditionReach())
                {
                    changeCurrentUnitSkill(monster.battlePropertyObject, skillChange);
                    break;
                }
            }
        }
    }

    /**
     * @function UnitSkillCharacterDie
     * @brief 出陣キャラ數判定
     * @return void
     */
    public void UnitSkillCharacterDie()
    {
        // The friend count is read once and fed to every enemy's candidates.
        int playerNumber = BattleDataManager.GetInstance().FriendsList.Count;
        //遍历敌人
        foreach (BattlePlayer monster in BattleDataManager.GetInstance().EnemiesList)
        {
            List<BattleMonsterUnitSkillChange> list = getPossibleUnitSkill(monster.battlePropertyObject);

            if (list == null)
            {
                continue;
            }
            foreach (BattleMonsterUnitSkillChange skillChange in list)
            {

                skillChange.checkRemainedPlayerUnitNum(playerNumber);
                //条件達成有判断
                if (skillChange.checkConditionReach())
                {
                    changeCurrentUnitSkill(monster.battlePropertyObject, skillChange);
                    break;
                }
            }
        }
    }

    /**
     * @function UnitSkillTurnRun
     * @brief 戦闘ターン数判定
     * @return void
     */
    public void UnitSkillTurnRun(int turn)
    {
        foreach (BattlePlayer monster in BattleDataManager.GetInstance().EnemiesList)
        {
            List<BattleMonsterUnitSkillChange> list = getPossibleUnitSkill(monster.battlePropertyObject);

            if (list == null)
            {
                continue;
            }
            foreach (BattleMonsterUnitSkillChange skillChange in list)
            {
                skillChange.checkBattleTurnNum(turn);

                //条件達成有判断
                if (skillChange.checkConditionReach())
                {
                    changeCurrentUnitSkill(monster.battlePropertyObject, skillChange);
                    break;
                }
            }
        }


    }


    /**
     * @function getPossibleUnitSkill
     * @brief 可能達成有条件判定から、今使えるモンスターユニットスキルリスト提供
     * @param BattlePropertyObject skillMonster 対象モンスター
     * @return List<BattleMonsterUnitSkillChange> 可能達成有条件リスト
     */
    List<BattleMonsterUnitSkillChange> getPossibleUnitSkill(BattlePropertyObject skillMonster)
    {
        // A monster with no change list returns null, which every caller treats as nothing to
        // check.
        if (skillMonster.battleMonsterUnitSkillChangeList == null)
        {
            return null;
        }

        BattleMonsterUnitSkillChange specialSkillChange = null;

        foreach (BattleMonsterUnitSkillChange monsterUnitSkill in skillMonster.battleMonsterUnitSkillChangeList)
        {
            // A candidate matches the current special skill when either its unit skill or its
            // sword skill is set and equal to the current one.
            if (skillMonster.specialBattleMonsterUnitSkill != null)
            {
                if ((monsterUnitSkill.monster_unit_skill != null && monsterUnitSkill.monster_unit_skill == skillMonster.specialBattleMonsterUnitSkill.monster_unit_skill) || 
                    (monsterUnitSkill.monster_sword_skill != null && monsterUnitSkill.monster_sword_skill == skillMonster.specialBattleMonsterUnitSkill.monster_sword_skill))
                {
                    specialSkillChange = monsterUnitSkill;
                    break;
                }
            }
        }

        //特殊ユニットスキルなし時最初条件から判定
        if (specialSkillChange == null)
        {
            // With no active change, the monster's own list is returned, so scanning starts at its
            // first entry.
            return skillMonster.battleMonsterUnitSkillChangeList;
        }
        //発動ユニットスキルから次条件から判定
        int currentIndex = skillMonster.battleMonsterUnitSkillChangeList.IndexOf(specialSkillChange);

        // An active change that is not found in the list falls back to the full list.
        if (currentIndex == -1)
        {
            return skillMonster.battleMonsterUnitSkillChangeList;
        }

        // With candidates A, B, C, D and B active, currentIndex goes from 1 to 2, GetRange yields
        // C, D, and the reversal makes D the first one checked. With D active, currentIndex
        // reaches Count, and null ends all checks.
        currentIndex += 1;

        if (currentIndex == skillMonster.battleMonsterUnitSkillChangeList.Count)
        {
            return null;
        }

        // GetRange copies the range, so the reversal below leaves the monster's list in its
        // original order.
        List<BattleMonsterUnitSkillChange> list = skillMonster.battleMonsterUnitSkillChangeList.GetRange(currentIndex, skillMonster.battleMonsterUnitSkillChangeList.Count - currentIndex);

        list.Reverse();

        return list;

    }


    /**
     * @function changeCurrentUnitSkill
     * @brief 変更UnitSkill
     * @param BattlePropertyObject monster 対象モンスター
     * @param BattleMonsterUnitSkillChange skillChange 変更条件
     * @return void
     */
    void changeCurrentUnitSkill(BattlePropertyObject monster, BattleMonsterUnitSkillChange skillChange)
    {
        // A candidate with neither skill is not applied, yet the caller has already stopped
        // scanning, so nothing changes on that call.
        if (skillChange.monster_unit_skill == null && skillChange.monster_sword_skill == null)
        {
            return;
        }

        // The candidate object itself becomes the active change, and getPossibleUnitSkill looks it
        // up in the list on the next trigger.
        monster.specialBattleMonsterUnitSkill = skillChange;

        if (monster.specialBattleMonsterUnitSkill.monster_unit_skill != null)
        {
            // The -1 level is written onto the candidate's own skill object, which the list entry
            // still holds.
            monster.specialBattleMonsterUnitSkill.monster_unit_skill.unit_skill_level = -1;
        }

        if (monster.specialBattleMonsterUnitSkill.monster_sword_skill != null)
        {
            monster.specialBattleMonsterUnitSkill.monster_sword_skill.sword_skill_level = -1;
        }

    }

    /**
     * @function getInstance
     * @brief Singleton
     * @return MonsterChangeUnitSkill
     */
    public static MonsterChangeUnitSkill getInstance()
    {

        if (instance == null)
        {
            instance = new MonsterChangeUnitSkill();
        }

        return instance;
    }
    
	/**
     * @function clearInstance	
     * @brief clear Singleton
     * @return void
     */
	public static void clearInstance(){
		// After clearing, the next getInstance call builds a fresh instance.
		if(instance != null){
			instance = null;	
		}
	}
}
