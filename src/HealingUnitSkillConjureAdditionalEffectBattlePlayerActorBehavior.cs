/*
 * Conjure behavior that does not count as an attack and replaces the base battle-object step. That
 * step computes a battle object, creates sword-skill points from it, and changes the defender's
 * life by the negated health. It then shows the amount as a green score.
 */
using UnityEngine;

public class HealingUnitSkillConjureAdditionalEffectBattlePlayerActorBehavior : UnitSkillConjureBattlePlayerActorBehavior
{
	protected override void SetActorBehaviorProperty()
	{
		base.SetActorBehaviorProperty ();
		this.isAttack = false;
	}

	protected override void AddUnitSkillEffect(BattlePlayer actorSender, BattlePlayer actorReceiver)
	{
		base.AddUnitSkillEffect(actorSender, actorReceiver);
	}

	protected override void GetBattleObject (BattlePlayer attackerPlayer, BattlePlayer defenderPlayer, AttackType attackType, int unitSkillType=0, int index=0)
	{
		// The calculator is called with true; the unitSkillType argument is not passed on to it.
		var battleObject = BattlePlayerGetBattleObjectCalculator.GetBattleObject (attackerPlayer, defenderPlayer, true, attackType, index);
		CreateSwordSkillPoint (attackerPlayer, defenderPlayer, battleObject);
		// The health is negated before ChangeLife, so a health of 120 is passed as -120.
		defenderPlayer.ChangeLife (-battleObject.health);

		// A new BattleScoreValue component is added on each call, and the cast drops any fraction,
		// so 35.7 shows as 35.
		defenderPlayer.gameObject.AddComponent<BattleScoreValue> ().ShowScoreValue ((int)battleObject.health, defenderPlayer.gameObject, Color.green);
	}
}
