/// <summary>
/// Harmful effect that, on add, hands the negated attached value to SkillPointManager as a
/// unit-skill point ratio, so 0.2 becomes -0.2. No priority is set.
/// </summary>
public class UnitSkillPointDownAdditionalEffect : AdditionalHarmfulEffect
{
	public UnitSkillPointDownAdditionalEffect()
	{
		additionalEffectType = ConflictRelationType.UNITSKILLPOINTDOWN;
	}

	public override void AddAdditionalEffect()
	{
		base.AddAdditionalEffect();
		Game.Manager.SkillPointManager.getInstance().addUnitSkillPointRatioToBattlePlayer(defenderPlayer, 0.0 - battleMAttachedEffectDetail.attached_effect_value);
	}
}
