/// <summary>
/// Lowers the defender's MEN as a harmful effect and restores it on removal. CreateEffect records
/// _men in currentValue. AddAdditionalEffect runs the base add and, for a non-fixed value, passes
/// the current _men to CountValue, with getValueRate giving a negative rate. Removal detaches the
/// effect from the harmful list, drops its icon, destroys it, logs if asked and then restores _men.
/// </summary>
public class MENDownAdditionalEffect : AdditionalHarmfulEffect
{
	public MENDownAdditionalEffect()
	{
		additionalEffectType = ConflictRelationType.MEN;
		Priority = 3;
	}

	public override void CreateEffect(BattlePlayer attackerPlayer, BattlePlayer defenderPlayer, Game.Api.Model.BattleResponse.Param.BattleMAttachedEffectDetail _battleMAttachedEffectDetail, int _unitSkillId)
	{
		base.CreateEffect(attackerPlayer, defenderPlayer, _battleMAttachedEffectDetail, _unitSkillId);
		this.currentValue = defenderPlayer.battlePropertyObject._men;
	}

	public override void AddAdditionalEffect()
	{
		base.AddAdditionalEffect();
		if (!isValueFixed)
		{
			CountValue(defenderPlayer.battlePropertyObject._men);
		}
	}

	public override double getValueRate()
	{
		// Negative rate for a reduction: an attached value of 0.2 yields -0.2.
		return -battleMAttachedEffectDetail.attached_effect_value;
	}

	public override void RemoveAdditionalEffect(bool flag)
	{
		// This is the harmful list; the Up variant removes itself from the helpful list instead.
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
		// The restore is unconditional, so any other change to _men made during the effect is
		// overwritten as well.
		defenderPlayer.battlePropertyObject._men = (int)currentValue;
	}
}
