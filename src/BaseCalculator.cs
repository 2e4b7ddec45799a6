/*
 * Shared damage pipeline for one attack between two BattlePlayer objects. attack calls the
 * subclass's getDamageUp and then getDamageDown, subtracts the second from the first, and applies
 * the critical, hunter, damage-reduction, defensive-effect and rounding steps to battleObject,
 * which it then returns. The protected helpers (chain, element, weak weapon, bonus and effect
 * rates) are the pieces that subclasses chain together inside those two abstract methods. Debug
 * text collects in deBugString and is flushed to a static log after each side is computed, so each
 * side's trace lands on one line.
 */
using System;
using System.Text;
using System.Collections.Generic;
using Game.GlobalData;
using Game.Api.Model.BattleResponse.Player;
using Game.Api.Model.BattleResponse.Battle;
using Game.Api.Model.BattleResponse.Param;

public abstract class BaseCalculator
{
	/// <summary>
	/// Result that attack, calculateCombo and calculateCritical write into and that attack returns.
	/// </summary>
	public  BattleObject battleObject;
	public BattlePlayer attacker;
	public BattlePlayer defender;

	protected double baseRate = 1.0;
	protected float addition = 1.1f;
	private bool debugType = true;
	public StringBuilder deBugString;

	public BaseCalculator(BattlePlayer attackerPlyaer,BattlePlayer defenderPlayer)
	{
		attacker = attackerPlyaer;
		defender = defenderPlayer;
		deBugString = new StringBuilder();
		battleObject = new BattleObject();
	}

	/// <summary>
	/// flag only turns on battle-log entries. getDamageUp runs before getDamageDown, so the chain
	/// step inside it has filled comboTime before the result is returned.
	/// </summary>
	public virtual BattleObject attack(bool flag)
	{
		addDebugLog(string.Format("attacker:{0}"	,attacker.playerType == PlayerType.Friend ?  "player" : "monster"));
		double damageUp =  getDamageUp(flag);
		outPutDebugLog();
		addDebugLog(string.Format("defender:{0}",defender.playerType == PlayerType.Friend ?  "player" : "monster"));
		double damageDown = getDamageDown();
		outPutDebugLog();
		// Defense is subtracted before any multiplier, so every later factor scales the
		// difference. For example, 120 up and 40 down give 80, which a crit value of 1.5 turns
		// into 120.
		battleObject.damage = damageUp - damageDown;
		if(attacker.GetCritValue() > 0)
		{
			battleObject.damage *= attacker.GetCritValue(true);
		}
		// The is test also matches SwordSkillCalculator and EnemySwordSkillCalculator, which
		// derive from NomarlAttackCalculator, so friendly sword skills get the hunter rate as
		// well.
		if(attacker.playerType == PlayerType.Friend && this is NomarlAttackCalculator && attacker.battlePropertyObject.battleWeapon != null)
		{
			battleObject.damage *= checkHasHunter(attacker.battlePropertyObject.battleWeapon.m_hunter_quest_weapon_sp_attack_monster, defender.battlePropertyObject.id);
		}	
		
		// getDamageReduction is used as a fraction: 0.25 keeps 75 percent of the damage.
		battleObject.damage *= 1 - defender.getDamageReduction();
		// Defensive effects see the unrounded value, and rounding comes last.
		roudUpDamage();
		if(flag)
		{
			BattleLogUtil.AddLog((int)BattleLogType.attackMagnification, true , new string[]{defender.battlePropertyObject.name , battleObject.damage.ToString()});
		}
		defender.RemoveNoneNumEffect();
		return battleObject;
	}

	/// <summary>
	/// Returns the damage_rate of the first entry whose monster id matches, or 1 (no change) for a
	/// null, empty or unmatched list.
	/// </summary>
	private double checkHasHunter( List<Game.Api.Model.BattleResponse.Player.MHunterQuestWeaponSpAttackMonster> hunterList, int monsterId)
	{
		if(hunterList != null && hunterList.Count > 0)
		{
			for(int i = 0 ;i < hunterList.Count ; i++)
			{
				if(hunterList[i].m_mondter_id == monsterId)
				{
					return hunterList[i].damage_rate;
				}
			}
		}
		return 1;
	}

	/// <summary>
	/// Writes the buffered text as one line to the static drop-manager log and starts a fresh
	/// buffer for the next side.
	/// </summary>
	protected void outPutDebugLog()
	{
		if(!debugType)	return ;
		BattleEnemyDropManager.logStr.Append(deBugString.ToString()).Append("\n");
		deBugString = new StringBuilder();
	}

	public void addDebugLog(string log)
	{
		if(!debugType)	return ;
		deBugString.Append(log).Append("\t\t\t");
	}

	/// <summary>
	/// Advances or reads the shared chain counter for the attacker's element in the current round.
	/// Only damage above 1 is scaled, and only once the chain count exceeds 1. The default of 0
	/// updates the chain state without scaling anything. nextComboElementa is set in every case.
	/// </summary>
	protected double calculateCombo(double damage = 0)
	{
		
		double rate = 0;
		battleObject.comboTime = BattlePlayerAttributeCalculator.Calculate(attacker.battlePropertyObject.elementalID, BattleFighting.currentRound,ref rate);
		if(damage > 1)
		{
			addDebugLog(string.Format(" Chain:{0} ", battleObject.comboTime));
			if(battleObject.comboTime > 1)
			{
				
				addDebugLog(string.Format(" Chain Rate:{0}",(float)rate));
				damage *= rate;
			}
		}
		
		
		battleObject.nextComboElementa = BattleParamData.getComboElemental(attacker.battlePropertyObject.elementalID);
		return damage;
    }

	/// <summary>
	/// Starts from 1.0 and switches to strong_effect_change_rate when the attacker's element
	/// counters the defender's. It then adds the attacker's attribute attack buffs and subtracts
	/// the defender's attribute defense buffs. Example: strong rate 1.5, attacker up 0.2 and
	/// defender defense up 0.1 give 1.6, so 100 becomes 160. Zero or negative damage is returned
	/// unchanged.
	/// </summary>
	protected double calculateElementalStrong(double damage)
	{
		if(damage > 0)
		{
			double   elementaRateStrong = baseRate;
			BattleMElemental  battleEmental = BattleParamData.GetBattleElementalOfId(attacker.battlePropertyObject.elementalID);
			if(battleEmental.strong_elemental_id != null && (int)battleEmental.strong_elemental_id == defender.battlePropertyObject.elementalID)
			{
				elementaRateStrong =  battleEmental.strong_effect_change_rate;
			}
			addDebugLog(string.Format("Elemental Base Rate:{0}  ", elementaRateStrong));	
			elementaRateStrong += (attacker.GetAttributeAttackUp() - attacker.GetAttributeAttackDown());
			
			elementaRateStrong -= (defender.GetAttributeDefenseUp() - defender.GetAttributeDefenseDown());
			addDebugLog(string.Format("Elemental Rate:{0}  ", elementaRateStrong));	
			damage *= elementaRateStrong;
		}
		return damage;
	}

	protected void roudUpDamage()
	{
		checkAbsoluteDefenseAdditionalEffect();
		CheckOnlySwordSkillAttackAdditionalEffect();
		battleObject.damage = System.Math.Round(battleObject.damage);
	}

	/// <summary>
	/// Each absolute-defense effect on the defender rewrites the damage in list order, each one
	/// seeing the previous result. Damage of 1 or less is left alone.
	/// </summary>
	protected void checkAbsoluteDefenseAdditionalEffect()
	{
		if(battleObject.damage > 1)
		{
			foreach(AdditionalHelpfulEffect addel in defender.additionalHelpfulEffectList)
			{
				if(addel is AbsoluteDefenseAdditionalEffect)
				{
					battleObject.damage = ((AbsoluteDefenseAdditionalEffect)addel).getDamage(battleObject.damage);
				}
			}
		}
	}
    
    /// <summary>
    /// Virtual so that SwordSkillCalculator can opt out. When the defender has the effect, the
    /// damage is replaced outright by the effect's own value, not scaled.
    /// </summary>
    virtual protected void CheckOnlySwordSkillAttackAdditionalEffect()
    {
        if (battleObject.damage > 1)
        {
            var additionalEffect = AdditionalEffectManager.CheckOnlySwordSkillAdditionalEffect<OnlySwordSkillAttackAdditionalEffect>(defender);
            if (additionalEffect != null)
            {
                battleObject.damage = additionalEffect.getDamage();
            }
        }
    }

	/// <summary>
	/// Only a friendly attacker hitting an enemy is affected. The first weak category that matches
	/// the attacker's weapon category multiplies the damage.
	/// </summary>
	public double monsterWeakWeapon(double damage)
	{
		if(attacker.playerType == PlayerType.Friend && defender.playerType == PlayerType.Enemy)
		{
			if(damage > 0 && defender.battlePropertyObject.monsterWeakWeaponCategory != null)
			{
				foreach(MonsterWeakWeaponCategoryInfo monWeakWeaponCategory in defender.battlePropertyObject.monsterWeakWeaponCategory)
				{
					if(monWeakWeaponCategory.weapon_category_id == attacker.battlePropertyObject.weaponCategoryID)
					{
						addDebugLog(string.Format("monsterWeakWeaponCategory damageUpRate:{0}  ", monWeakWeaponCategory.damage_rate));	
						return damage *= monWeakWeaponCategory.damage_rate;
					}
				}
			}
		}
		return damage;
	}

	/// <summary>
	/// Next excludes its upper bound, so the +1 makes randomMax itself reachable: randomMax 50
	/// yields 0 to 50.
	/// </summary>
	public double getRandomDamage(int randomMax)
	{
		System.Random  random = new System.Random();
		double valule =  random.Next(randomMax + 1);
		addDebugLog(string.Format("Random  max:{0}  result{1}", randomMax, valule));
		return valule;
	}

	/// <summary>
	/// Sums the rates of every helpful and harmful effect of the given type on player, then floors
	/// the total at -1. A stat multiplied by the result and added can therefore at most be
	/// cancelled.
	/// </summary>
	public double calculateAttributeAdditional(ConflictRelationType type, BattlePlayer player)
	{
		double addValuetotal =  0;
		foreach(AdditionalHelpfulEffect addel in player.additionalHelpfulEffectList)
		{
			if(addel.additionalEffectType == type)
			{
				addDebugLog(string.Format("AdditionalHelpfulEffect:{0} type:{1} ", addel.getValueRate() , type));
				addValuetotal += addel.getValueRate();
			}
		}
		
		foreach(AdditionalHarmfulEffect addel in player.additionalHarmfulEffectList)
		{
			if(addel.additionalEffectType == type)
			{
				addDebugLog(string.Format("AdditionalHarmfulEffect:{0} type:{1} ",addel.getValueRate() , type));
				addValuetotal += addel.getValueRate();
			}
		}
		addDebugLog(string.Format("AttributeAdditionalTotal:{0} type:{1} ",addValuetotal , type));
		return  System.Math.Max(addValuetotal, -1);;
	}

	/// <summary>
	/// Returns an amount to add, not a new damage. With several damage-up effects, each overwrites
	/// value, so only the last one in the list counts. Zero or negative damage gives 0.
	/// </summary>
	public double caculateDamageUpAdditionalEffect(double damage)
	{
		double value = 0;
		if(damage > 0)
		{
			foreach(AdditionalHelpfulEffect addel in attacker.additionalHelpfulEffectList)
			{
				if(addel is DamageUpAdditionalEffect)
				{
					value = ((DamageUpAdditionalEffect)addel).CaculateDamageFromRate(damage);
					addDebugLog(string.Format("DamageUpAdditionalEffect upValue:{0} currentDamage:{1} ",value , damage));	
				}
			}
		}
		return value;
	}

	/// <summary>
	/// The weapon's percentage of attack plus its flat bonus, or 0 without a weapon.
	/// </summary>
	public double calculateBonusDamageUp(double attack)
	{
		double value = 0;
		if(attacker.battlePropertyObject.battleWeapon != null)
		{
			value = attack * attacker.battlePropertyObject.battleWeapon.damageUpPercentage;
			value += attacker.battlePropertyObject.battleWeapon.damageUp;
			addDebugLog(string.Format("WeaponBonusDamageUp upRate:{0} upValue:{1} ", attacker.battlePropertyObject.battleWeapon.damageUpPercentage , attacker.battlePropertyObject.battleWeapon.damageUp));	
		}
		return value;
	}
	/// <summary>
	/// Same shape as calculateBonusDamageUp, but taken from the defender's weapon.
	/// </summary>
	public double calculateBonusDamageDown(double attack)
	{
		double value = 0;
		if(defender.battlePropertyObject.battleWeapon != null)
		{
			value = attack * defender.battlePropertyObject.battleWeapon.damageDownPercentage;
			value += defender.battlePropertyObject.battleWeapon.damageDown;
			addDebugLog(string.Format("WeaponBonusDamageDown downRate:{0} downValue:{1} ", defender.battlePropertyObject.battleWeapon.damageDownPercentage , defender.battlePropertyObject.battleWeapon.damageDown));	
		}
		return value;
	}

	public abstract double getDamageUp(bool flag);
	public abstract double getDamageDown();
}
