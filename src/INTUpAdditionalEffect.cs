/// <summary>
/// Raises the defender's INT as a helpful effect and puts the old value back when the effect is
/// removed. CreateEffect records the defender's _int in currentValue. AddAdditionalEffect then runs
/// the base add and, for a non-fixed value, hands the current _int to CountValue, with getValueRate
/// supplying a positive rate. Removal detaches the effect and writes the recorded value back.
/// </summary>
public class INTUpAdditionalEffect : AdditionalHelpfulEffect
{
	public INTUpAdditionalEffect()
	{
		additionalEffectType = ConflictRelationType.INT;
		Priority = 3;
	}

	public override void CreateEffect(BattlePlayer attackerPlayer, BattlePlayer defenderPlayer, Game.Api.Model.BattleResponse.Param.BattleMAttachedEffectDetail _battleMAttachedEffectDetail, int _unitSkillId)
	{
		base.CreateEffect(attackerPlayer, defenderPlayer, _battleMAttachedEffectDetail, _unitSkillId);
		// RemoveAdditionalEffect writes exactly this value back, so any other change made to _int
		// while the effect is active is discarded.
		this.currentValue = defenderPlayer.battlePropertyObject._int;
	}

	public override void AddAdditionalEffect()
	{
		base.AddAdditionalEffect();
		if (!isValueFixed)
		{
			CountValue(defenderPlayer.battlePropertyObject._int);
		}
	}

	public override double getValueRate()
	{
		// Positive rate for a raise; the matching Down classes return the negated value.
		return battleMAttachedEffectDetail.attached_effect_value;
	}

	public override void RemoveAdditionalEffect(bool flag)
	{
		defenderPlayer.additionalHelpfulEffectList.Remove(this);
		if (getIconName() != string.Empty && isRemoveIconImage())
		{
			defenderPlayer.removeAdditionalEffectIcon(getIconName());
		}
		AdditionalEffectManager.GetInstance().DestroyAdditionalEffect(defenderPlayer, this);
		if (flag)
		{
			ShowInfoOnLogPanelForRemove();
		}
		// The (int) cast truncates the stored double toward zero. This restore runs last, after
		// the effect has been destroyed and logged.
		defenderPlayer.battlePropertyObject._int = (int)currentValue;
	}
}
