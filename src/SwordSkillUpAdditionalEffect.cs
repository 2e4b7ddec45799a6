/// <summary>
/// Helpful effect whose CaculatePowerFromRate returns power times value for a rate, or
/// additionalEffectValue when fixed, in which case power is ignored.
/// </summary>
public class SwordSkillUpAdditionalEffect : AdditionalHelpfulEffect
{
	public SwordSkillUpAdditionalEffect()
	{
		additionalEffectType = ConflictRelationType.SWORDSKILLPOWER;
		Priority = 3;
	}

	public double CaculatePowerFromRate(double power)
	{
		double result;
		if (!isValueFixed)
		{
			result = power * value;
		}
		else
		{
			result = additionalEffectValue;
		}
		return result;
	}
}
