/// <summary>
/// Helpful effect whose CalculatePoint adds value when it is fixed, and otherwise adds the
/// truncated product, so 10 with 0.25 adds 2 and gives 12.
/// </summary>
public class SwordSkillPointUpAdditionalEffect : AdditionalHelpfulEffect
{
	public SwordSkillPointUpAdditionalEffect()
	{
		additionalEffectType = ConflictRelationType.SWORDSKILLPOINTUP;
		Priority = 3;
	}

	public int CalculatePoint(int point)
	{
		if (isValueFixed)
		{
			point += (int)value;
		}
		else
		{
			point += (int)(point * value);
		}
		return point;
	}
}
