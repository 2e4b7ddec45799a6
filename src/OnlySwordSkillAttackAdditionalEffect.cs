/// <summary>
/// Unique shield effect. getDamage returns the attached value, which PoisonAdditionalEffect uses in
/// place of its own poison damage.
/// </summary>
public class OnlySwordSkillAttackAdditionalEffect : AdditionalHelpfulUniqueShieldEffect
{
	public OnlySwordSkillAttackAdditionalEffect()
	{
		additionalEffectType = ConflictRelationType.ONLYSWORDSKILLATTACK;
	}

	public double getDamage()
	{
		return battleMAttachedEffectDetail.attached_effect_value;
	}
}
