/*
 * Harmful countdown that logs the turns left each turn and kills the defender when it expires.
 */
using UnityEngine;

public class DieAdditionalEffect : AdditionalHarmfulEffect {
	
	public DieAdditionalEffect()
	{
		additionalEffectType = ConflictRelationType.PoisonParalyChaosSilence;
		// A hard-coded priority of 1, not the shared default.
		Priority = 1;
	}

	public override void AddAdditionalEffect ()
	{
		base.AddAdditionalEffect ();
		defenderPlayer.SetHurtAnimation();
	}

	public override void ExecuteForTurn() {
		base.ExecuteForTurn();
		string[] sparam = { defenderPlayer.battlePropertyObject.name, (totalOfExecuteTime - currentOfExecuteTime).ToString() };
		// With a total of 3 and a current count of 1, the log shows 2; nothing is logged once the
		// count reaches 0.
		if (totalOfExecuteTime - currentOfExecuteTime > 0) {
			BattleLogUtil.AddLog (14, true, sparam);
		}
	}

	public override void OverTimeAction ()
	{
		defenderPlayer.SetDeadAnimation();
		defenderPlayer.Dead();
		defenderPlayer.GoUpToHeaven();
		// HP is zeroed only after the death calls.
		defenderPlayer.battlePropertyObject.currentOfHp = 0;
	}
}
