/*
 * Helpful effect that raises a critical rate by a relative or fixed amount.
 */
using UnityEngine;

public class CriticalUpAdditionalEffect : AdditionalHelpfulEffect {


    public CriticalUpAdditionalEffect()
    {
        additionalEffectType = ConflictRelationType.CRITICALUP;
        Priority = BattleGameManager.PRIORITY_ADDITIONALEFFECT_DEFAULT;
    }

    /// <summary>
    /// A relative bonus gives rate*(1+v), for example 0.1 with 0.5 giving 0.15. A fixed bonus gives
    /// rate+v.
    /// </summary>
    public double CaculateRateFromRate(double rate)
    {
        double finalValue;
        if (!isValueFixed)
        {
            finalValue = rate * additionalEffectValue;
        }
        else
        {
            finalValue = additionalEffectValue;
        }

        return rate + finalValue;
    }

}
