/*
 * Calculator for unit skills that deal no damage: attack only runs the combo step on a zero base
 * and returns the battle object it kept.
 */
using Game.Api.Model.BattleResponse.Player;

/// <summary>
/// ユニットスキル　攻撃力計算式
/// </summary>
public class UnitSKillBufCalculator : BaseCalculator
{

	public UnitSKillBufCalculator (BattlePlayer attackerPlyaer, BattlePlayer defenderPlayer) : base(attackerPlyaer,defenderPlayer)
	{		
	}

    /// <summary>
    /// ユニットスキルのダメージ量を戻します。
    /// </summary>
    /// <param name="isBoss"></param>
    /// <returns></returns>
    public override BattleObject attack(bool isBoss)
    {
        // バフ系ユニットスキル調整　＆　追加効果系ユニットスキル調整
        calculateCombo(0);

        return battleObject;
    }

    public override double getDamageDown()
    {
        // Both damage terms are fixed at zero.
        return 0;
    }

    public override double getDamageUp(bool isBoss)
    {
        return 0;
    }
}
