/// <summary>
/// Harmful effect that only sets the WATERATTACK conflict type and priority 3.
/// </summary>
public class WaterAttributeAttackDownAdditionalEffect : AdditionalHarmfulEffect
{
	public WaterAttributeAttackDownAdditionalEffect()
	{
		additionalEffectType = ConflictRelationType.WATERATTACK;
		Priority = 3;
	}
}
