/*
 * Conjure behavior that counts as an attack; it handles effects exactly as the base class does.
 */
using UnityEngine;

public class ChaosUnitSkillConjureAdditionalEffectBattlePlayerActorBehavior : UnitSkillConjureBattlePlayerActorBehavior
{
	protected override void SetActorBehaviorProperty()
	{
		base.SetActorBehaviorProperty ();
		// This runs after the base setup, so this value replaces any value the base set.
		this.isAttack = true;
	}

	protected override void AddUnitSkillEffect(BattlePlayer actorSender, BattlePlayer actorReceiver)
	{
		base.AddUnitSkillEffect(actorSender, actorReceiver);
	}
}
