/*
 * Harmful effect that kills the defender the moment it is added.
 */
using UnityEngine;

public class DieImmediatelyAdditionalEffect : AdditionalHarmfulEffect
{
	
	public DieImmediatelyAdditionalEffect()
	{
		additionalEffectType = ConflictRelationType.DIEIMMEDIATELY;
		Priority = 1;
	}

	public override void AddAdditionalEffect ()
	{
		base.AddAdditionalEffect ();

        // HP is zeroed and the bar refreshed after the base add and before the death animation.
        defenderPlayer.battlePropertyObject.currentOfHp = 0;
		defenderPlayer.UpdateHPBar();
		defenderPlayer.SetDeadAnimation();
		defenderPlayer.Dead();
		defenderPlayer.GoUpToHeaven();
	}
}
