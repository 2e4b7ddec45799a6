/// <summary>
/// Harmful effect that, on add, passes the negated attached value to SkillPointManager as a
/// sword-skill point ratio, so 0.3 becomes -0.3. No priority is set.
/// </summary>
public class SwordSkillPointDownAdditionalEffect : AdditionalHarmfulEffect
{
	public SwordSkillPointDownAdditionalEffect()
	{
		additionalEffectType = ConflictRelationType.SWORDSKILLPOINTDOWN;
	}

	public override void AddAdditionalEffect()
	{
		base.AddAdditionalEffect();
		Game.Manager.SkillPointManager.getInstance().addSwordSkillPointRatioToBattlePlayer(defenderPlayer, 0.0 - battleMAttachedEffectDetail.attached_effect_value);
	}
}
