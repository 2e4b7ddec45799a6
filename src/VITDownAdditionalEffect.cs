/// <summary>
/// Lowers the defender's VIT as a harmful effect and restores it on removal. CreateEffect records
/// _vit in currentValue. AddAdditionalEffect runs the base add and, for a non-fixed value, passes
/// the current _vit to CountValue with the negated rate. Removal detaches from the harmful list,
/// drops its icon, destroys the effect, logs if flagged and restores _vit.
/// </summary>
public class VITDownAdditionalEffect : AdditionalHarmfulEffect
{
	public VITDownAdditionalEffect()
	{
		additionalEffectType = ConflictRelationType.VIT;
		Priority = 3;
	}

	public override void CreateEffect(BattlePlayer attackerPlayer, BattlePlayer defenderPlayer, Game.Api.Model.BattleResponse.Param.BattleMAttachedEffectDetail _battleMAttachedEffectDetail, int _unitSkillId)
	{
		base.CreateEffect(attackerPlayer, defenderPlayer, _battleMAttachedEffectDetail, _unitSkillId);
		currentValue = defenderPlayer.battlePropertyObject._vit;
	}

	public override void AddAdditionalEffect()
	{
		base.AddAdditionalEffect();
		if (!isValueFixed)
		{
			CountValue(defenderPlayer.battlePropertyObject._vit);
		}
	}

	public override double getValueRate()
	{
		// An attached value of 0.1 gives a rate of -0.1.
		return -battleMAttachedEffectDetail.attached_effect_value;
	}

	public override void RemoveAdditionalEffect(bool flag)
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
		// Runs last, so the recorded value replaces any change to _vit made during the effect.
		defenderPlayer.battlePropertyObject._vit = (int)currentValue;
	}
}
