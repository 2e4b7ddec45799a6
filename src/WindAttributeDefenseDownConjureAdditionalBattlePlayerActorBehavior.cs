/*
 * Conjure behavior that sets isAttack to true after the base property setup.
 */
using UnityEngine;

public class WindAttributeDefenseDownConjureAdditionalBattlePlayerActorBehavior : UnitSkillConjureBattlePlayerActorBehavior
{
	protected override void SetActorBehaviorProperty()
	{
		base.SetActorBehaviorProperty ();
		this.isAttack = true;
	}
}
