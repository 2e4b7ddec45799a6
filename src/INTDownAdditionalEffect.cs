/*
 * Harmful INT reduction that saves the defender's INT when created and writes it back on removal.
 */
using UnityEngine;
using Game.Api.Model.BattleResponse.Param;


public class INTDownAdditionalEffect : AdditionalHarmfulEffect
{
	
	public INTDownAdditionalEffect()
	{
		additionalEffectType = ConflictRelationType.INT;
		
		Priority = BattleGameManager.PRIORITY_ADDITIONALEFFECT_DEFAULT;
	}

	public override void CreateEffect(BattlePlayer attackerPlayer, BattlePlayer defenderPlayer, BattleMAttachedEffectDetail _battleMAttachedEffectDetail, int _unitSkillId)
	{
		// Captured before base.CreateEffect, so the pre-debuff INT is what gets restored later.
		currentValue = defenderPlayer.battlePropertyObject._int;
		base.CreateEffect(attackerPlayer, defenderPlayer, _battleMAttachedEffectDetail, _unitSkillId);
	}

	public override void AddAdditionalEffect ()
	{
		base.AddAdditionalEffect ();

		if (!isValueFixed)
		{
			// Runs after the base add, computing the value from the current INT.
			CountValue(defenderPlayer.battlePropertyObject._int);
		}

	}

	public override double getValueRate()
	{
		// Negated, so this detail's value reads as a reduction.
		return -battleMAttachedEffectDetail.attached_effect_value;
	}
	
	
	
	public override void RemoveAdditionalEffect (bool flag)
	{
		defenderPlayer.additionalHarmfulEffectList.Remove(this);
		
		if (getIconName() != string.Empty && isRemoveIconImage())
		{
			defenderPlayer.removeAdditionalEffectIcon(getIconName());
		}
		
		AdditionalEffectManager.GetInstance().DestroyAdditionalEffect(defenderPlayer, this);
		
		if (flag)
		{
			ShowInfoOnLogPanelForRemove();
		}
		
		// Restores the saved INT last, after unsubscribing and logging; the cast truncates any
		// fraction.
		defenderPlayer.battlePropertyObject._int = (int)currentValue;
	}
}
