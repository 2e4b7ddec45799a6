/*
 * Helpful effect that supplies extra damage computed from a rate or a fixed value.
 */
using UnityEngine;

public class DamageUpAdditionalEffect : AdditionalHelpfulEffect {

    public DamageUpAdditionalEffect()
    {
        additionalEffectType = ConflictRelationType.DAMAGE;
        Priority = BattleGameManager.PRIORITY_ADDITIONALEFFECT_DEFAULT;
    }



    /// <summary>
    /// Returns only the bonus, not damage plus bonus: 200 with v=0.1 gives 20. A fixed value
    /// returns v whatever the damage.
    /// </summary>
    public double CaculateDamageFromRate(double damage)
    {
        double finalValue;
        if (!isValueFixed)
        {
            finalValue = damage * additionalEffectValue;
        }
        else
        {
            finalValue = additionalEffectValue;
        }


        return finalValue;
    }

}
