/// <summary>
/// Yellow-tinted helpful effect whose CalculatePoint boosts a point amount. A fixed value is added;
/// otherwise the truncated product of point and value is added, so 40 with 0.5 gives 60.
/// </summary>
public class SkillPointUpAdditionalEffect : AdditionalHelpfulEffect
{
	public SkillPointUpAdditionalEffect()
	{
		additionalEffectType = ConflictRelationType.SKILLPOINTUP;
		Priority = 3;
	}

	public override void AddAdditionalEffect()
	{
		base.AddAdditionalEffect();
		defenderPlayer.SetNormalColor(new UnityEngine.Color(1f, 1f, 0f, 1f));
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
