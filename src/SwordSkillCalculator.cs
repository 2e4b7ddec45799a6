/*
 * Player sword-skill formula layered on the normal attack's base strength and base defense. Attack
 * adds the skill power divided by swordSkilAttkerRate, a weapon sword bonus on that value, and the
 * power times the player's swordSkillPowerRate. It then applies the chain, the random level bonus,
 * the player sword-skill rate, element, weak weapon and damage-up effects, with no critical roll.
 * Defense adds a random armor-and-level bonus for player defenders and scales by the monster
 * sword-skill defense rate, without the weapon damage-down bonus.
 */
using Game.Api.Model.BattleResponse.Player;

public class SwordSkillCalculator: NomarlAttackCalculator
{
	public BattleSwordSkill swordSKill;
	public double swordSkilAttkerRate = 10;
	public double swordSkilDefenderRate = 5;
	public SwordSkillCalculator(BattlePlayer attackerPlyaer,BattlePlayer defenderPlayer,BattleSwordSkill battleSwordSKill):base(attackerPlyaer,defenderPlayer)
	{		
	    this.swordSKill = battleSwordSKill;
	}

	public override double getDamageUp(bool flag)
	{
		double damage = getBaseAttack();
		addDebugLog(string.Format("Base Strength:{0} " ,damage));
		double skillPower = getSkillPower(swordSKill) / swordSkilAttkerRate;
		// Example: power 300 gives 30. A weapon with 0.1 and a flat 50 adds 3 + 5 = 8, and a power
		// rate of 1.5 adds 45, for 53 in total.
		damage += calculateBonusSwordSkillDamageUp(skillPower) + skillPower * attacker.battlePropertyObject.swordSkillPowerRate;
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
			damage += getRandomDamage((weaponLevel + playerLevel + equiomentLevel)/ ( 1 + equiomentLevel / 100 ) / 2);
		}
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
			if(defender.battlePropertyObject.battleArmor != null)
			{
				armorLevel += defender.battlePropertyObject.battleArmor.lv;
			}
			int playerLevel = defender.battlePropertyObject._lv;
			armorLevel += playerLevel;
			// Here the level sum is divided by 10 and truncated: armor 40 and level 60 give 0 to
			// 10, unlike the halved formula in the normal defense.
			damage += getRandomDamage((int)(armorLevel / attckerRate));
		}
		addDebugLog(string.Format("Sword Skill Defence Rate:{0}" , getSwordSkillDamageDownDestiny()));
		damage *= getSwordSkillDamageDownDestiny();
		addDebugLog(string.Format("Final  Defence Value:{0}" , damage));
		return damage;
	}
	
	protected double getSwordSkillDamageDownDestiny()
	{
		return Game.GlobalData.BattleParamData.GlobalBattleParamData().m_battledamagecalc.monster_sword_skill_defense_calc_rate;
	}

    protected  double getSwordSkillDamageUpDestiny()
	{
		return Game.GlobalData.BattleParamData.GlobalBattleParamData().m_battledamagecalc.player_sword_skill_attack_calc_rate;
	}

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
		addDebugLog(string.Format(" SwordSkillPwoer{0} swordSkillPowerRate{1}" ,power ,attacker.battlePropertyObject.swordSkillPowerRate));	
		return power + powerAdditinal;
	}
    /// <summary>
    /// Left empty so that a defender's sword-skill-only effect never replaces the damage of a
    /// player sword skill. The base check still runs for the other calculators.
    /// </summary>
    protected override void CheckOnlySwordSkillAttackAdditionalEffect()
    {
        //   Do nothing
    }
}
