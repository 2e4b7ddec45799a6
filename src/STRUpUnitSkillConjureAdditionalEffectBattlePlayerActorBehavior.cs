/*
 * Conjure behavior that does not count as an attack; effect handling is inherited.
 */
using UnityEngine;

public class STRUpUnitSkillConjureAdditionalEffectBattlePlayerActorBehavior : UnitSkillConjureBattlePlayerActorBehavior
{
	protected override void SetActorBehaviorProperty()
	{
		base.SetActorBehaviorProperty ();
		this.isAttack = false;
	}

	/// <summary>
	/// This is a pure forward to the base, so the effect step works as the base defines it.
	/// </summary>
	protected override void AddUnitSkillEffect(BattlePlayer actorSender, BattlePlayer actorReceiver)
	{
		base.AddUnitSkillEffect(actorSender, actorReceiver);
	}
}
