/*
 * Conjure behavior that does not count as an attack; everything else is inherited.
 */
using UnityEngine;

public class WindAttributeDefenseUpConjureAdditionalBattlePlayerActorBehavior : UnitSkillConjureBattlePlayerActorBehavior
{
	protected override void SetActorBehaviorProperty()
	{
		base.SetActorBehaviorProperty ();
		this.isAttack = false;
	}
}
