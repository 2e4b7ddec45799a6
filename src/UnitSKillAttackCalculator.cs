/*
 * Computes unit skill attack and defense values for BaseCalculator. The attack side starts from
 * the attacker's intelligence and the defense side from the defender's mental. Each stat and its
 * equipment bonus is divided by unitSkilAttkerRate (10), then raised by attribute and weapon
 * crystal bonuses. Attack then adds the skill's power, combo, level randomness for friends, a
 * global rate, and elemental, weak-weapon and weapon bonuses. Defense adds level randomness for
 * friends, a global rate and a weapon bonus.
 */
using Game.Api.Model.BattleResponse.Player;

/// <summary>
/// 單元技能攻撃計算式　
/// 
/// ユニットスキル攻撃計算式　
/// </summary>
public class UnitSKillAttackCalculator : BaseCalculator
{
    /// <summary>
    /// Set by the constructor; its power feeds the attack value.
    /// </summary>
    public BattleUnitSkill unitskill = null;

    ///固定数値は
    public double unitSkilAttkerRate = 10;
    public double unitSkilDefenderRate = 5;



	public UnitSKillAttackCalculator (BattlePlayer attackerPlyaer, BattlePlayer defenderPlayer, Game.Api.Model.BattleResponse.Player.BattleUnitSkill battleUnitSkill) : base(attackerPlyaer,defenderPlayer)
	{		
        unitskill = battleUnitSkill;
    }

    /// <summary>
    /// 算出　攻撃力
    /// </summary>
    /// <param name="isBoss"></param>
    /// <returns></returns>
    public override double getDamageUp(bool isBoss)
    {
        double base_damage = getBaseAttack();
        addDebugLog(string.Format("Base Intelligence:{0}", base_damage));
        //ユニットスキルの威力を追加
        base_damage += unitskill.power / unitSkilAttkerRate;
        //コンボ値計算式
        base_damage = calculateCombo(base_damage);

        // Only friendly attackers get the level-based random term; enemies skip it.
        if (attacker.playerType == PlayerType.Friend)
        {
            int level = 0;
            //味方には、ランダム確定値を増加する
            level += attacker.battlePropertyObject._lv;
            // The full level is passed here, while the defense side passes a tenth of it.
            base_damage += getRandomDamage(level);
        }

        //加算率　－　ユニットスキル
        addDebugLog(string.Format("Unit Skill Attack Rate:{0}", getUnitSkillDamageUpDestiny()));
        // The global rate multiplies everything summed so far, including power, combo and the
        // random term.
        base_damage *= getUnitSkillDamageUpDestiny();

        //属性効果値を追加
        base_damage = calculateElementalStrong(base_damage);

        // The additional effect is taken from the value after the elemental adjustment but added
        // last, so the weak-weapon and weapon bonuses do not change it.
        double damageUpAdditional = caculateDamageUpAdditionalEffect(base_damage);

        base_damage = monsterWeakWeapon(base_damage);

        //武器
        base_damage += calculateBonusDamageUp(base_damage);

        //最終攻撃力(攻撃効果を加算)
        base_damage += damageUpAdditional;
        addDebugLog(string.Format("Final Attack Value:{0}", base_damage));

        return base_damage;
	}

    /// <summary>
    /// 算出　基礎攻撃力（知力）
    /// </summary>
    /// <returns></returns>
    public double getBaseAttack()
    {
        // For example, 200 intelligence and 50 from equipment give 20 + 5 = 25 before the
        // attribute and crystal terms, which both scale from the unequipped 20.
        double baseIntelligence = attacker.battlePropertyObject._int / unitSkilAttkerRate;
        addDebugLog(string.Format("Intelligence:{0}", attacker.battlePropertyObject._int));
        double intCalculation = baseIntelligence;
        //装備ボーナス値の計算式をとる
        intCalculation += attacker.battlePropertyObject.getEquipmentInt() / unitSkilAttkerRate;
        addDebugLog(string.Format("Equipment Intelligence:{0}", attacker.battlePropertyObject.getEquipmentInt()));
        //晶核効果値を追加
        intCalculation += baseIntelligence * calculateAttributeAdditional(ConflictRelationType.INT, attacker);
        //クリスタル効果値を追加
        intCalculation += calculateBonusIntUp(baseIntelligence);
        return intCalculation;
    }


    /// <summary>
    /// 算出　防御力
    /// </summary>
    /// <returns></returns>
    public override double getDamageDown()
    {
        double final_Men = getBaseDef();
        this.addDebugLog(string.Format("Mental:{0} ", final_Men));

        if (defender.playerType == PlayerType.Friend)
        {
            int someRate = 0;
            ////味方には、ランダム確定値を減らす
            someRate += defender.battlePropertyObject._lv;
            // someRate / unitSkilAttkerRate is a double cast to int, so level 37 passes 3.
            final_Men += getRandomDamage((int)(someRate / this.unitSkilAttkerRate));
        }

        //加算率　－　ユニットスキル
        this.addDebugLog(string.Format(" Unit Skill Defence Rate:{0} ", getUnitSkillDamageDownDestiny()));
        // The rate is picked from the attacker's type: an Enemy attacker uses the player defense
        // rate, and any other type uses the monster rate.
        final_Men *= getUnitSkillDamageDownDestiny();
        // The weapon bonus is computed from the value after the rate is applied.
        final_Men += calculateBonusDamageDown(final_Men);
        return final_Men;
    }

    /// <summary>
    /// 算出　防御力
    /// </summary>
    /// <returns></returns>
    public double getBaseDef()
    {
        // Mental is divided by unitSkilAttkerRate too, so 150 mental gives 15.
        double baseMental = this.defender.battlePropertyObject._men / this.unitSkilAttkerRate;

        double final_Men = baseMental;
        this.addDebugLog(string.Format("Base Mental:{0}", this.defender.battlePropertyObject._men));

        //装備ボーナス値の計算式をとる
        final_Men += this.defender.battlePropertyObject.getEquipmentMen() / this.unitSkilAttkerRate;
        this.addDebugLog(string.Format("Equipment Mental:{0}", this.defender.battlePropertyObject.getEquipmentMen()));

        //行合効果値を追加
        final_Men += baseMental * this.calculateAttributeAdditional(ConflictRelationType.MEN, this.defender);
        //クリスタル効果値を追加
        final_Men += this.calculateBonusMenUp(baseMental);

        this.addDebugLog(string.Format("Final  Defence Value:{0}", final_Men));
        return final_Men;
    }

    /// <summary>
    /// 取得 発動 ステータス 攻撃アップ 加算率
    /// </summary>
    /// <returns></returns>
    public double getUnitSkillDamageUpDestiny()
    {
        //ユニットスキル攻撃力計算率
        //プレーヤー攻撃算出計算
        if (this.attacker.playerType == PlayerType.Friend)
        {
            // Friend attackers use the player attack rate; every other type, enemies included,
            // uses the monster rate.
            return Game.GlobalData.BattleParamData.GlobalBattleParamData().m_battledamagecalc.player_unit_skill_attack_calc_rate;
        }
        else
        {
            //モンスター攻撃算出計算
            return Game.GlobalData.BattleParamData.GlobalBattleParamData().m_battledamagecalc.monster_unit_skill_attack_calc_rate;
        }

    }

    /// <summary>
    /// 取得 発動 ステータス 防御アップ 加算率
    /// </summary>
    /// <returns></returns>
    public double getUnitSkillDamageDownDestiny()
    {
        //ユニットスキル防御力計算率
        if (this.attacker.playerType == PlayerType.Enemy)
        {
            return Game.GlobalData.BattleParamData.GlobalBattleParamData().m_battledamagecalc.player_unit_skill_defense_calc_rate;
        }
        else
        {
            return Game.GlobalData.BattleParamData.GlobalBattleParamData().m_battledamagecalc.monster_unit_skill_defense_calc_rate;
        }

    }

    /// <summary>
    /// クリスタル機能の計算_INT増加
    /// </summary>
    /// <returns>加算値</returns>
    public double calculateBonusIntUp(double intBase)
    {
        // With no weapon the bonus is 0. Otherwise it is the base times the percentage plus the
        // flat bonus over 10: base 20, 0.1 and 30 give 2 + 3 = 5.
        double upvalue = 0;

        ////クリスタル機能があっては、接続
        if (this.attacker.battlePropertyObject.battleWeapon != null)
        {
            this.addDebugLog(string.Format("WeaponBonusIntelligenceUp upRate:{0} upValue:{1} ",
                this.attacker.battlePropertyObject.battleWeapon.bonusIntUpPercentage, this.attacker.battlePropertyObject.battleWeapon.bonusIntUp));
            upvalue = intBase * this.attacker.battlePropertyObject.battleWeapon.bonusIntUpPercentage;
            upvalue += (this.attacker.battlePropertyObject.battleWeapon.bonusIntUp / this.unitSkilAttkerRate);
        }
        return upvalue;
    }

    /// <summary>
    /// クリスタル機能の計算_Men増加
    /// </summary>
    /// <returns>加算値</returns>
    public double calculateBonusMenUp(double menBase)
    {
        // Same as the intelligence bonus, but from the defender's weapon and mental values.
        double upvalue = 0;
        //クリスタル機能があって、接続
        if (this.defender.battlePropertyObject.battleWeapon != null)
        {
            this.addDebugLog(string.Format("WeaponBonusMentalUp upRate:{0} upValue:{1} ",
                this.defender.battlePropertyObject.battleWeapon.bonusMenUpPercentage,
                this.defender.battlePropertyObject.battleWeapon.bonusMenUp));
            upvalue = menBase * this.defender.battlePropertyObject.battleWeapon.bonusMenUpPercentage;
            upvalue += (this.defender.battlePropertyObject.battleWeapon.bonusMenUp / this.unitSkilAttkerRate);
        }

        return upvalue;
    }
}
