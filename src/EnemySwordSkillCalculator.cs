/*
 * Computes damage for an enemy's sword skill by reusing the normal attack's base strength and base
 * defense and adding the skill's power. Attack adds skill power divided by 10 and scaled by the
 * monster's power rate. It then applies the chain, the monster sword-skill rate, element, weak
 * weapon and damage-up effects, with no random bonus and no critical roll. Defense adds a random
 * level bonus only when the defender is a player, then scales by the player sword-skill defense
 * rate.
 */
using Game.Api.Model.BattleResponse.Player;

public class EnemySwordSkillCalculator: NomarlAttackCalculator
{
	public BattleSwordSkill swordSKill;
	public double swordSkilAttkerRate = 10;
	public double swordSkilDefenderRate = 5;
	public EnemySwordSkillCalculator(BattlePlayer attackerPlyaer,BattlePlayer defenderPlayer,BattleSwordSkill battleSwordSKill):base(attackerPlyaer,defenderPlayer)
	{		
	    this.swordSKill = battleSwordSKill;
	}

	public override double getDamageUp(bool flag)
	{
		double damage = getBaseAttack();
		addDebugLog(string.Format("Base Strength:{0} " ,damage));
		// Example: power 300 with no power-up effect gives 30, and a monsterSwordSkillPowerRate of
		// 1.2 turns that into 36 added to base strength.
		double skillPower = getSkillPower(swordSKill) / swordSkilAttkerRate;
		damage += skillPower * attacker.battlePropertyObject.monsterSwordSkillPowerRate;
		damage = calculateCombo(damage);
		addDebugLog(string.Format("Sword Skill Attack Rate:{0}" , getSwordSkillDamageUpDestiny()));
		damage *= getSwordSkillDamageUpDestiny();
		damage = calculateElementalStrong(damage);
		damage = monsterWeakWeapon(damage);
		double rate = caculateDamageUpAdditionalEffect(damage);
		damage += rate;
		addDebugLog(string.Format("Final Attack Value:{0}" , damage));
		return damage;
	}
	
	public  double calculateBonusSwordSkillDamageUp(double damage)
	{
		double value = 0;
		if(attacker.battlePropertyObject.battleWeapon != null)
		{
			value = damage * attacker.battlePropertyObject.battleWeapon.swordDamageUpPercentage;
			value += ((double)attacker.battlePropertyObject.battleWeapon.swordDamageUp) / swordSkilAttkerRate;
			addDebugLog(string.Format("WeaponBonusSwordSkillDamageUp upRate:{0} upValue:{1}",attacker.battlePropertyObject.battleWeapon.swordDamageUpPercentage , attacker.battlePropertyObject.battleWeapon.swordDamageUp));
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
			// Integer arithmetic: armor 40 and level 60 give 100 / (1 + 0) / 2 = 50, so 0 to 50 is
			// added. From level 100 on, the middle divisor becomes 2.
			damage += getRandomDamage((armorLevel + playerLevel) / (1 + playerLevel / 100) / 2);
		}
		addDebugLog(string.Format("Sword Skill Defence Rate:{0}" , getSwordSkillDamageDownDestiny()));
		damage *= getSwordSkillDamageDownDestiny();
		addDebugLog(string.Format("Final  Defence Value:{0}" , damage));
		return damage;
	}

	
	protected double getSwordSkillDamageDownDestiny()
	{
		return Game.GlobalData.BattleParamData.GlobalBattleParamData().m_battledamagecalc.player_sword_skill_defense_calc_rate;
	}

    protected  double getSwordSkillDamageUpDestiny()
	{
		return Game.GlobalData.BattleParamData.GlobalBattleParamData().m_battledamagecalc.monster_sword_skill_attack_calc_rate;
	}

	/// <summary>
	/// Each sword-skill-up effect overwrites the extra power rather than adding to it, so the last
	/// one in the list decides the bonus.
	/// </summary>
	protected double getSkillPower( BattleSwordSkill battleSwordSKill)
	{
		
		double power = battleSwordSKill.power;
		double powerAdditinal = 0;
		foreach(AdditionalHelpfulEffect addel in attacker.additionalHelpfulEffectList)
		{
			if(addel is SwordSkillUpAdditionalEffect)
			{
				powerAdditinal = ((SwordSkillUpAdditionalEffect)addel).CaculatePowerFromRate(power);
				addDebugLog(string.Format("SkillPowerUpAdditionalEffect power:{0}" , powerAdditinal));	
			}
		}
		addDebugLog(string.Format(" SwordSkillPwoer{0} monsterSwordSkillPowerRate{1}" ,power ,attacker.battlePropertyObject.monsterSwordSkillPowerRate));	
		return power + powerAdditinal;
	}
}
