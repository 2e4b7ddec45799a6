/*
 * Helpful elemental boost that scales an elemental rate upward. It shares the Element type with
 * the reduction, but the two sit in separate lists, so the conflict check never compares them by
 * type.
 */
using UnityEngine;

public class ElementalUpAdditionalEffect : AdditionalHelpfulEffect {

    public ElementalUpAdditionalEffect()
    {
        additionalEffectType = ConflictRelationType.Element;
        Priority = BattleGameManager.PRIORITY_ADDITIONALEFFECT_DEFAULT;
    }

	public override void AddAdditionalEffect ()
	{
		base.AddAdditionalEffect ();
		defenderPlayer.SetHurtAnimation();
		defenderPlayer.SetNormalColor(new Color(1, 0, 1, 1));
	}

    public override double getValueRate()
    {
        return battleMAttachedEffectDetail.attached_effect_value;
    }

    public double CaculateRateFromRate(double rate)
    {
        // Unchanged when DoOrNotFromRate fails. A fixed value gives rate+value; a relative one
        // gives rate*(1+value), so 1.0 with 0.2 becomes 1.2.
        double finalValue = rate;

        // 効果があるかどうかの判定
        if (DoOrNotFromRate())
        {
            if (isValueFixed)
            {
                finalValue = finalValue + value;
            }
            else
            {
                finalValue = finalValue * (1 + value);
            }
        }

        return finalValue;
    }
}
