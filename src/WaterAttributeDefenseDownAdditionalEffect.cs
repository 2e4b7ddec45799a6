/// <summary>
/// Harmful effect that only sets the WATERDENFENSE conflict type and priority 3.
/// </summary>
public class WaterAttributeDefenseDownAdditionalEffect : AdditionalHarmfulEffect
{
	public WaterAttributeDefenseDownAdditionalEffect()
	{
		additionalEffectType = ConflictRelationType.WATERDENFENSE;
		Priority = 3;
	}
}
