/// <summary>
/// Grants sword-skill points to the defender at once, but only if it is not silenced and has a
/// sword skill. A fixed value is added as it stands; otherwise the grant is a fraction of the
/// battle-wide skill_point_max. The total is capped at that max, the percent is recomputed and the
/// friend's bar is redrawn, all before the base add runs.
/// </summary>
public class ImmediatelyGetSwordSkillPointAdditionalEffect : AdditionalHelpfulEffect
{
	public ImmediatelyGetSwordSkillPointAdditionalEffect()
	{
		additionalEffectType = ConflictRelationType.SWORDPOINTUP;
		Priority = 3;
	}

	public override void AddAdditionalEffect()
	{
		if (!defenderPlayer.CheckIfSilence() && defenderPlayer.battlePropertyObject.battleSwordSkill != null)
		{
			if (isValueFixed)
			{
				// The fixed value is truncated before it is added, so 12.7 adds 12.
				defenderPlayer.battlePropertyObject.swordSkillPoint += (int)battleMAttachedEffectDetail.attached_effect_value;
			}
			else
			{
				// Rate case: with a max of 100 and a value of 0.25, this adds 25 points.
				defenderPlayer.battlePropertyObject.swordSkillPoint += (int)(Game.GlobalData.BattleData.battleResponsData.param.m_skillpointmax.skill_point_max * battleMAttachedEffectDetail.attached_effect_value);
			}
			// The cap keeps the percent computed below at 1.0 or less.
			if (defenderPlayer.battlePropertyObject.swordSkillPoint > Game.GlobalData.BattleData.battleResponsData.param.m_skillpointmax.skill_point_max)
			{
				defenderPlayer.battlePropertyObject.swordSkillPoint = Game.GlobalData.BattleData.battleResponsData.param.m_skillpointmax.skill_point_max;
			}
			defenderPlayer.battlePropertyObject.swordSkillPointPercent = (double)defenderPlayer.battlePropertyObject.swordSkillPoint / (double)Game.GlobalData.BattleData.battleResponsData.param.m_skillpointmax.skill_point_max;
			((BattleFriend)defenderPlayer).UpdateSwordSkillBar();
		}
		// Runs whether or not the grant was skipped.
		base.AddAdditionalEffect();
	}
}
