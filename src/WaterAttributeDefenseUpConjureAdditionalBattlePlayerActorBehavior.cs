/*
 * Conjure behavior that sets isAttack to false following the base setup.
 */
using UnityEngine;

public class WaterAttributeDefenseUpConjureAdditionalBattlePlayerActorBehavior : UnitSkillConjureBattlePlayerActorBehavior
{
	protected override void SetActorBehaviorProperty()
	{
		base.SetActorBehaviorProperty ();
		this.isAttack = false;
	}
}
