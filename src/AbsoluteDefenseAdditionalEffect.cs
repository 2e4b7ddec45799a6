/// <summary>
/// Shield buff that turns every hit on the holder into a single point of damage while it lasts.
/// </summary>
public class AbsoluteDefenseAdditionalEffect : AdditionalHelpfulUniqueShieldEffect
{
	public AbsoluteDefenseAdditionalEffect()
	{
		additionalEffectType = ConflictRelationType.DAMAGEREDUCTION;
		Priority = BattleGameManager.PRIORITY_ADDITIONALEFFECT_DEFAULT;
	}

	/// <summary>
	/// The damage the holder takes from a hit of the given damage.
	/// </summary>
	public double getDamage(double damage)
	{
		return System.Math.Min(damage, 1);
	}
}
