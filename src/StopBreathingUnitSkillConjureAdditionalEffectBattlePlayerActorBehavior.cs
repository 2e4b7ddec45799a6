/*
 * Conjure behavior that counts as an attack; effects come from the base class unchanged.
 */
using UnityEngine;

public class StopBreathingUnitSkillConjureAdditionalEffectBattlePlayerActorBehavior : UnitSkillConjureBattlePlayerActorBehavior
{
	protected override void SetActorBehaviorProperty()
	{
		base.SetActorBehaviorProperty ();
		// This runs after the base setup, so true is the final value.
		this.isAttack = true;
	}

	protected override void AddUnitSkillEffect(BattlePlayer actorSender, BattlePlayer actorReceiver)
	{
		base.AddUnitSkillEffect(actorSender, actorReceiver);
	}
}
