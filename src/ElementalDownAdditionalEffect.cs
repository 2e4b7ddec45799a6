/*
 * Harmful elemental reduction that tints the defender and scales an elemental rate downward.
 */
using UnityEngine;

public class ElementalDownAdditionalEffect : AdditionalHarmfulEffect
{
	public ElementalDownAdditionalEffect()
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
		// Negated, so this detail's value reads as a reduction.
		return -battleMAttachedEffectDetail.attached_effect_value;
	}

	public double CaculateRateFromRate(double rate)
	{
		// Unchanged when DoOrNotFromRate fails. A fixed value gives rate-value; a relative one
		// gives rate*(1-value), so 1.0 with 0.2 becomes 0.8.
		double finalValue = rate;
		
		// 効果があるかどうかの判定
		if (DoOrNotFromRate())
		{
			if (isValueFixed)
			{
				finalValue = finalValue - value;
			}
			else
			{
				finalValue = finalValue * (1 - value);
			}
		}
		
		return finalValue;
	}
}
