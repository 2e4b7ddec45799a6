/*
 * Conjure behavior that does not count as an attack, setting isAttack to false after the base
 * setup.
 */
using UnityEngine;

public class StorageCapacityCritUnitSkillConjureAdditionalEffectBattlePlayerActorBehavior : UnitSkillConjureBattlePlayerActorBehavior
{
	protected override void SetActorBehaviorProperty()
	{
		base.SetActorBehaviorProperty ();
		this.isAttack = false;
	}
}
