/*
 * Conjure behavior that sets isAttack to true once the base setup has run.
 */
using UnityEngine;

public class FireAttributeAttackDownConjureAdditionalBattlePlayerActorBehavior : UnitSkillConjureBattlePlayerActorBehavior
{	
	protected override void SetActorBehaviorProperty()
	{
		base.SetActorBehaviorProperty ();
		this.isAttack = true;
	}
}
