/*
 * Normal-attack formula that the sword-skill calculators build on. Attack turns strength and
 * equipment strength into a base, each divided by attckerRate. It then applies the chain, a random
 * level bonus for players, the normal attack rate, element, the critical roll, weak weapon and
 * weapon bonus, and adds the damage-up effect amount at the end. Defense does the same for
 * vitality, adds a random armor-and-level bonus for players, scales by the normal defense rate and
 * adds the weapon's damage-down bonus.
 */
using System;
using Game.GlobalData;
using Game.Api.Model.BattleResponse.Player;
using Game.Api.Model.BattleResponse.Param;

public class NomarlAttackCalculator : BaseCalculator
{
	/// <summary>
	/// Divisor for raw stats. getBaseDef also uses it for vitality, so it applies to both sides.
	/// </summary>
	public double attckerRate = 10;
	public double defenderRate = 5;
	public double destiny = 1;

	public NomarlAttackCalculator(BattlePlayer attackerPlyaer,BattlePlayer defenderPlayer):base(attackerPlyaer,defenderPlayer)
	{
	}
	
	public override double getDamageUp(bool flag)
	{
		double damage = getBaseAttack();
		addDebugLog(string.Format("Base Strength:{0}" ,damage));
		damage = calculateCombo(damage);
		if(attacker.playerType == PlayerType.Friend)
		{
			int weaponLevel = 0;
			int playerLevel = 0;
			int equiomentLevel = 0;
			if(attacker.battlePropertyObject.battleWeapon != null)
			{
				weaponLevel = attacker.battlePropertyObject.battleWeapon.lv;
			}	
			playerLevel = attacker.battlePropertyObject._lv;
			equiomentLevel = attacker.battlePropertyObject.weapon_category_lv;
			// Integer arithmetic: weapon 20, level 30 and category 150 give 200 / (1 + 1) / 2 =
			// 50, so 0 to 50 is added. Below category level 100 the middle divisor is 1.
			damage += getRandomDamage((weaponLevel + playerLevel + equiomentLevel)/ ( 1 + equiomentLevel / 100 ) / 2);
		}
		addDebugLog(string.Format("Normal Attack Rate:{0}" , getNomarlAttackDamageUpDestiny()));
		damage *= getNomarlAttackDamageUpDestiny();
		damage = calculateElementalStrong(damage);
		// The effect amount is taken before the critical roll and the weak-weapon rate, so neither
		// multiplies it. It is added only after the weapon bonus.
		double upValue = caculateDamageUpAdditionalEffect(damage);
		damage = calculateCritical(damage,flag);
		damage = monsterWeakWeapon(damage);
		damage += calculateBonusDamageUp(damage);
        damage += upValue;
		addDebugLog(string.Format("Final Attack Value:{0}" ,damage));
		return damage;

	}

	public double getBaseAttack()
	{
		addDebugLog(string.Format("Strength:{0}", attacker.battlePropertyObject._str));
		double damage = attacker.battlePropertyObject._str / attckerRate;
		double strBase = damage;
		addDebugLog(string.Format("Equipment Strength:{0}", attacker.battlePropertyObject.getEquipmentStr()));
		damage += attacker.battlePropertyObject.getEquipmentStr() / attckerRate;
		damage += calculateBonusStrUp(strBase);
		// strBase is raw strength only, so percentage bonuses and effect rates ignore equipment
		// strength. Example: str 500 gives 50, and a total effect rate of 0.2 adds 10.
		damage += strBase * calculateAttributeAdditional(ConflictRelationType.STR , attacker);
		return damage;
	}
	
	public  double calculateBonusStrUp(double StrBase)
	{
		double value = 0;
		if(attacker.battlePropertyObject.battleWeapon != null)
		{
			value = StrBase * attacker.battlePropertyObject.battleWeapon.bonusStrUpPercentage;
			value += ((double)attacker.battlePropertyObject.battleWeapon.bonusStrUp) / attckerRate;
			addDebugLog(string.Format("WeaponBonusStrengthUp  UpPercentage:{0}  UpValue:{1}",attacker.battlePropertyObject.battleWeapon.bonusStrUpPercentage , attacker.battlePropertyObject.battleWeapon.bonusStrUp));
		}
		return value;
	}
	
	public  double calculateBonusVitUp(double vitBase)
	{
		double value = 0;
		if(defender.battlePropertyObject.battleWeapon != null)
		{
			value = vitBase * defender.battlePropertyObject.battleWeapon.bonusVitUpPercentage;
			value += ((double)defender.battlePropertyObject.battleWeapon.bonusVitUp) / attckerRate;
			addDebugLog(string.Format("WeaponBonusVitalUp  UpPercentage:{0}  UpValue:{1}",defender.battlePropertyObject.battleWeapon.bonusVitUpPercentage , defender.battlePropertyObject.battleWeapon.bonusVitUp));
		}
		return value;
	}

	public override double getDamageDown()
	{
		double damage = getBaseDef();
		addDebugLog(string.Format("Base Vital:{0} " , damage));
		if(defender.playerType == PlayerType.Friend)
		{
			int armorLevel = 0;
			int playerLevel = 0;
			if(defender.battlePropertyObject.battleArmor != null)
			{
				armorLevel = defender.battlePropertyObject.battleArmor.lv;
			}
			playerLevel = defender.battlePropertyObject._lv;
			damage += getRandomDamage((armorLevel + playerLevel)/ ( 1 + playerLevel/ 100 ) / 2);
		}
		damage *= getNomarlAttackDamageDownDestiny();
		addDebugLog(string.Format("Normal Defence Rate:{0}" , getNomarlAttackDamageDownDestiny()));
		damage += calculateBonusDamageDown(damage);
		addDebugLog(string.Format("Final  Defence Value:{0}" , damage));
		return damage;
	}

	public double getBaseDef()
	{
		double damage = defender.battlePropertyObject._vit / attckerRate;
		addDebugLog(string.Format("Vital:{0}", defender.battlePropertyObject._vit));
		double vitBase = damage;
		addDebugLog(string.Format("Equipment Vital:{0}", defender.battlePropertyObject.getEquipmentVit()));
		damage += defender.battlePropertyObject.getEquipmentVit() / attckerRate;
		damage += calculateBonusVitUp(vitBase);
		damage += vitBase * calculateAttributeAdditional(ConflictRelationType.VIT , defender);
		
		return damage;
	}

    public double getNomarlAttackDamageUpDestiny()
	{
		if(attacker.playerType == PlayerType.Friend)
			return Game.GlobalData.BattleParamData.GlobalBattleParamData().m_battledamagecalc.player_normal_attack_calc_rate;
		return Game.GlobalData.BattleParamData.GlobalBattleParamData().m_battledamagecalc.monster_normal_attack_calc_rate;
	}

	/// <summary>
	/// Chosen by the attacker's side: an enemy attacker means a player is defending, so the player
	/// defense rate applies.
	/// </summary>
	public double getNomarlAttackDamageDownDestiny()
	{
		if(attacker.playerType == PlayerType.Enemy)
			return Game.GlobalData.BattleParamData.GlobalBattleParamData().m_battledamagecalc.player_normal_defense_calc_rate;
		return Game.GlobalData.BattleParamData.GlobalBattleParamData().m_battledamagecalc.monster_normal_defense_calc_rate;
	}

	/// <summary>
	/// The hit chance is critical_rate times one plus the attacker's incidence rate, passed through
	/// each critical-up effect in list order. Next(1, 100) gives 1 to 99, so a chance of 0.06 hits
	/// on 6 of 99 values and 0.99 or more always hits. A hit sets battleObject.critica and
	/// multiplies by damage_rate. Zero or negative damage skips the roll.
	/// </summary>
	protected double calculateCritical(double damage,bool flag)
	{
		if(damage > 0)
		{
			BattleMCriticalAttack attackCritical = Game.GlobalData.BattleParamData.getCriticalAttackById((int)attacker.playerType);
			if(attackCritical != null)
			{
				double critValue = attackCritical.critical_rate * ( attacker.battlePropertyObject.criticalHitIncidenceRate + 1);
				
				System.Random random = new System.Random();
				foreach(AdditionalHelpfulEffect addel in attacker.additionalHelpfulEffectList)
				{
					if(addel is CriticalUpAdditionalEffect)
					{
						critValue = ((CriticalUpAdditionalEffect)addel).CaculateRateFromRate(critValue);
					}
				}
				addDebugLog(string.Format("Critical damage rate:{0} hitRate:{1} ",attackCritical.damage_rate , critValue));	
				int ran = random.Next(1, 100);
				if( ran <= critValue * 100)
				{
					battleObject.critica = true;
					damage *=  attackCritical.damage_rate;
					if(flag)
					{
						BattleLogUtil.AddLog((int)BattleLogType.attckCritialHit, true , new string[]{attacker.battlePropertyObject.name});
					}
				}
			}
		}
		return damage;
	}
}
