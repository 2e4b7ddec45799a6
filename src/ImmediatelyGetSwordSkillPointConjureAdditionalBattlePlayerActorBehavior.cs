/*
 * Conjure behavior that sets isAttack to false once the base setup is done.
 */
using UnityEngine;

public class ImmediatelyGetSwordSkillPointConjureAdditionalBattlePlayerActorBehavior : UnitSkillConjureBattlePlayerActorBehavior
{
	protected override void SetActorBehaviorProperty()
	{
		base.SetActorBehaviorProperty ();
		this.isAttack = false;
	}
}
