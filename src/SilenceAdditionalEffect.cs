/*
 * Silences the defender. On add it zeroes the unit and sword skill points and every unit-skill
 * percent, redraws a friend's bars, sets the Silence state and tints the defender cyan. Removal
 * clears the state after the base removal. The immediate point-grant effects check CheckIfSilence
 * before granting anything.
 */
using System.Collections.Generic;

public class SilenceAdditionalEffect : AdditionalHarmfulEffect
{
	public SilenceAdditionalEffect()
	{
		additionalEffectType = ConflictRelationType.PoisonParalyChaosSilence;
		Priority = 3;
	}

	public override void AddAdditionalEffect()
	{
		base.AddAdditionalEffect();
		defenderPlayer.SetHurtAnimation();
		defenderPlayer.battlePropertyObject.unitSkillPoint = 0;
		defenderPlayer.battlePropertyObject.swordSkillPoint = 0;
		defenderPlayer.battlePropertyObject.swordSkillPointPercent = 0.0;
		// An existing list is zeroed in place and keeps its length. A missing list becomes three
		// zero entries.
		if (defenderPlayer.battlePropertyObject.unitSkillPointPercentList != null)
		{
			for (int i = 0; i < defenderPlayer.battlePropertyObject.unitSkillPointPercentList.Count; i++)
			{
				defenderPlayer.battlePropertyObject.unitSkillPointPercentList[i] = 0.0;
			}
		}
		else
		{
			defenderPlayer.battlePropertyObject.unitSkillPointPercentList = new List<double>();
			defenderPlayer.battlePropertyObject.unitSkillPointPercentList.Add(0.0);
			defenderPlayer.battlePropertyObject.unitSkillPointPercentList.Add(0.0);
			defenderPlayer.battlePropertyObject.unitSkillPointPercentList.Add(0.0);
		}
		// Bars are redrawn only for BattleFriend players.
		if (defenderPlayer is BattleFriend)
		{
			(defenderPlayer as BattleFriend).UpdataUnitSkillBar();
			(defenderPlayer as BattleFriend).UpdateSwordSkillBar();
		}
		defenderPlayer.additionalEffectType = AdditionalEffectType.Silence;
		defenderPlayer.SetHurtAnimation();
		defenderPlayer.SetNormalColor(new UnityEngine.Color(0f, 1f, 1f, 1f));
	}

	public override void RemoveAdditionalEffect(bool flag)
	{
		base.RemoveAdditionalEffect(flag);
		// Reset after the base removal, whereas Paralysis resets before it.
		defenderPlayer.additionalEffectType = AdditionalEffectType.None;
	}
}
