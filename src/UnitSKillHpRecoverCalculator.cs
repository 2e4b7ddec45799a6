/*
 * Computes how much HP a healing unit skill restores to the defender and logs it when the attack
 * argument is true; both damage terms are zero.
 */
using System;
using Game.Api.Model.BattleResponse.Player;
using Game.GlobalData;

/// <summary>
/// ユニットスキル　回復元
/// （回復計算式→攻撃力計算式と放射）
/// </summary>
public class UnitSKillHpRecoverCalculator : BaseCalculator
{
    /// <summary>
    /// ユニットスキル情報
    /// </summary>
    public BattleUnitSkill unitskill = null;

    /// <summary>
    /// コンストラク（構造メソッド）
    /// </summary>
    /// <param name="attackerPlyaer">攻撃側</param>
    /// <param name="defenderPlayer">防御側</param>
    /// <param name="battleUnitSkill">ユニットスキル</param>
    public UnitSKillHpRecoverCalculator(BattlePlayer attackerPlyaer, BattlePlayer defenderPlayer, Game.Api.Model.BattleResponse.Player.BattleUnitSkill battleUnitSkill) : base(attackerPlyaer, defenderPlayer)
    {
        unitskill = battleUnitSkill;
    }

    /// <summary>
    ///戻すHP
    /// </summary>
    /// <param name="nothing">バトルログを出力するか</param>
    /// <returns></returns>
    public override BattleObject attack(bool nothing)
    {
        //スキル効果値
        battleObject.health = Math.Round(unitskill.heal_rate * defender.battlePropertyObject.totalOfHp);

        // Healing is capped at the missing HP: heal_rate 0.25 on 1000 total HP gives 250, but at
        // 900 current HP only 100 is restored.
        int differenceNum = defender.battlePropertyObject.totalOfHp - defender.battlePropertyObject.currentOfHp;

        battleObject.health = Math.Min(battleObject.health, differenceNum);

        //コンボ値
        calculateCombo(0);


        //四捨五入
        roudUpDamage();

        // Any amount above 0 but at most 1 is logged as 1. Larger amounts are logged as their
        // whole part, and 0 or less logs the no-recovery form.
        if (nothing)
        {
            if (battleObject.health <= 1 && battleObject.health > 0)
            {
                BattleLogUtil.AddLog(BattleLogType.RECOVERY_SKILL, true, new string[] { defender.battlePropertyObject.name, "1" });
            }
            else if (battleObject.health > 1)
            {
                BattleLogUtil.AddLog(BattleLogType.RECOVERY_SKILL, true, new string[] { defender.battlePropertyObject.name, ((int)battleObject.health).ToString() });
            }
            else
            {
                BattleLogUtil.AddLog(BattleLogType.RECOVERY_SKILL, false, new string[] { defender.battlePropertyObject.name });
            }
        }

        return battleObject;

    }

    public override double getDamageDown()
    {
        return 0;
    }

    public override double getDamageUp(bool nothing) { return 0; }


    /// <summary>
    /// Copies the rounded heal into damage, whose setter raises anything below 1 to 1, so a heal of
    /// 0 sets a damage of 1.
    /// </summary>
    protected void roudUpHp()
    {
        battleObject.damage = Math.Round(battleObject.health);
    }
}
