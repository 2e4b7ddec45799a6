/*
 * Entry point that turns an attack request into a BattleObject. It picks a calculator by attack
 * type, writes the battle-log line for the attack when flag is set, and runs that calculator's
 * attack. A fresh calculator is built on each call, so its result and debug buffer are never
 * shared. Sword skills and unit skills are resolved from the attacker's data: index chooses the
 * skill, and -1 selects an enemy's special skill.
 */
using UnityEngine;
using Game.GlobalData;
using Game.Api.Model.BattleResponse.Player;

public class BattlePlayerGetBattleObjectCalculator : MonoBehaviour
{
	public static BattleObject GetBattleObject(BattlePlayer attackerPlayer , BattlePlayer defenderPlayer ,bool flag, AttackType attackType = AttackType.nomarl,int index = 0)
    {
        BaseCalculator cal = null;
        switch (attackType)
        {
            case AttackType.SwordSkill:
                cal = swordSkillFactory(attackerPlayer, defenderPlayer,index);
                
                if(flag)
                {
                    if (attackerPlayer.playerType == PlayerType.Friend)
                    {
                        // The cast matches swordSkillFactory, which builds SwordSkillCalculator
                        // for friends and EnemySwordSkillCalculator otherwise. Neither class
                        // derives from the other, so each branch needs its own cast.
                        BattleLogUtil.AddLog((int)BattleLogType.swordSkill, true, new string[] { attackerPlayer.battlePropertyObject.name, (cal as SwordSkillCalculator).swordSKill.name });
                    }
                    else
                    {
                        BattleLogUtil.AddLog((int)BattleLogType.swordSkill, true, new string[] { attackerPlayer.battlePropertyObject.name, (cal as EnemySwordSkillCalculator).swordSKill.name });
                    }
                }
                
                
                break;
            case AttackType.UnitSkill:
                cal = unitSkillFactory(attackerPlayer,defenderPlayer,attackType,index);
                break;
            // Any attack type other than the two skill types falls back to a normal attack.
            default:
                cal = new NomarlAttackCalculator(attackerPlayer, defenderPlayer);
                if(flag)
                {
                    BattleLogUtil.AddLog((int)BattleLogType.nomalAttack,true,new string[]{attackerPlayer.battlePropertyObject.name});
                }
                
                break;
        }
        return cal.attack(flag);
    } 

	private static BaseCalculator unitSkillFactory(BattlePlayer attackerPlayer , BattlePlayer defenderPlayer , AttackType attackType = AttackType.nomarl, int index = 0)
	{
		BattleUnitSkill battleUnitSkill = null;
		// For friends, index is matched against unit_skill_level. The loop does not stop at a
		// match, so the last matching skill in the list is chosen.
		if(attackerPlayer.playerType == PlayerType.Friend)
		{
			foreach(BattleUnitSkill skill in attackerPlayer.battlePropertyObject.playerBattleUnitSkillList)
			{
				if(skill.unit_skill_level == index)
				{
					battleUnitSkill = skill;
				}
			}
		}
		else
		{
			// For enemies, index is not a level: -1 takes the special skill, and any other value
			// takes the monster's regular unit skill.
			if(index == -1)
			{
				battleUnitSkill = attackerPlayer.battlePropertyObject.specialBattleMonsterUnitSkill.monster_unit_skill;
			}
			else
			{
				battleUnitSkill = attackerPlayer.battlePropertyObject.monsterBattleUnitSkill;
			}	
		}
		
        BaseCalculator cal = null;
		// The four buff and debuff types, and any unknown type, share the buff calculator. The
		// three attack types share the attack calculator, which also receives the skill.
		switch((UnitSkillType)battleUnitSkill.unit_skill_type)
		{
            
			case UnitSkillType.RemoveDebuf:
				cal = new UnitSKillBufCalculator(attackerPlayer , defenderPlayer);
				break;
			case UnitSkillType.AddBuf:
				cal = new UnitSKillBufCalculator(attackerPlayer , defenderPlayer);
				break;
			case UnitSkillType.EnemyAddDebuf:
				cal = new UnitSKillBufCalculator(attackerPlayer , defenderPlayer);
				break;
            case UnitSkillType.EnemyBufRemove:
                cal = new UnitSKillBufCalculator(attackerPlayer, defenderPlayer);
                break;
			case UnitSkillType.Attack:
				cal = new UnitSKillAttackCalculator(attackerPlayer , defenderPlayer, battleUnitSkill);
				break;
			case UnitSkillType.AttackAndSingleRecover:
				cal = new UnitSKillAttackCalculator(attackerPlayer , defenderPlayer, battleUnitSkill);
				break;
			case UnitSkillType.AttackAndAllRecover:
				cal = new UnitSKillAttackCalculator(attackerPlayer , defenderPlayer, battleUnitSkill);
				break;
			case UnitSkillType.HpRecover:
				cal = new UnitSKillHpRecoverCalculator(attackerPlayer , defenderPlayer, battleUnitSkill);
				break;
			default:
				cal = new UnitSKillBufCalculator(attackerPlayer , defenderPlayer);
				break;
		}
		return cal;
	}

    	
	private static BaseCalculator swordSkillFactory(BattlePlayer attackerPlayer , BattlePlayer defenderPlayer , int index = 0)
	{
		BattleSwordSkill battleSwordSKill = null;
		if(attackerPlayer.playerType == PlayerType.Friend)
		{
			battleSwordSKill = attackerPlayer.battlePropertyObject.battleSwordSkill;
			return new SwordSkillCalculator(attackerPlayer,defenderPlayer,battleSwordSKill);
		}
		else
		{
			// As with unit skills, -1 selects the enemy's special sword skill.
			if(index == -1)
			{
				battleSwordSKill = attackerPlayer.battlePropertyObject.specialBattleMonsterUnitSkill.monster_sword_skill;
			}
			else
			{
				battleSwordSKill = attackerPlayer.battlePropertyObject.monsterBattleSwordSkill;
			}	
			return new EnemySwordSkillCalculator(attackerPlayer,defenderPlayer,battleSwordSKill);
		}
	}
}
