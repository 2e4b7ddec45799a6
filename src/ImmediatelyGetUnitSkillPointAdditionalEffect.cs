/// <summary>
/// Grants unit-skill points to the defender at once and then removes itself. After the base add, a
/// defender that is not silenced and has a unit skill list gains either a fixed amount or a
/// fraction of its own totalUnitSkillPoint, capped at that total. The percent list is then rebuilt
/// through SkillPointManager and the bar is redrawn.
/// </summary>
public class ImmediatelyGetUnitSkillPointAdditionalEffect : AdditionalHelpfulEffect
{
	public ImmediatelyGetUnitSkillPointAdditionalEffect()
	{
		additionalEffectType = ConflictRelationType.UNITPOINTUP;
		Priority = 3;
	}

	public override void AddAdditionalEffect()
	{
		base.AddAdditionalEffect();
		if (!defenderPlayer.CheckIfSilence() && defenderPlayer.battlePropertyObject.playerBattleUnitSkillList != null)
		{
			if (isValueFixed)
			{
				defenderPlayer.battlePropertyObject.unitSkillPoint += (int)battleMAttachedEffectDetail.attached_effect_value;
			}
			else
			{
				// Rate case: a total of 300 and a value of 0.1 adds 30.
				defenderPlayer.battlePropertyObject.unitSkillPoint += (int)((double)defenderPlayer.battlePropertyObject.totalUnitSkillPoint * battleMAttachedEffectDetail.attached_effect_value);
			}
			if (defenderPlayer.battlePropertyObject.unitSkillPoint > defenderPlayer.battlePropertyObject.totalUnitSkillPoint)
			{
				defenderPlayer.battlePropertyObject.unitSkillPoint = defenderPlayer.battlePropertyObject.totalUnitSkillPoint;
			}
			// The percent list is rebuilt from the new point count instead of being adjusted in
			// place.
			defenderPlayer.battlePropertyObject.unitSkillPointPercentList = Game.Manager.SkillPointManager.getInstance().getPercentList(defenderPlayer.battlePropertyObject.unitSkillPoint);
			((BattleFriend)defenderPlayer).UpdataUnitSkillBar();
			// Removal with logging happens only inside this branch, so a silenced defender, or one
			// without unit skills, keeps the effect attached.
			RemoveAdditionalEffect(true);
		}
	}
}
