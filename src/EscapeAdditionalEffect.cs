/*
 * Helpful effect that makes the defender escape when its count runs out.
 */
using UnityEngine;

public class EscapeAdditionalEffect : AdditionalHelpfulEffect {

    public EscapeAdditionalEffect()
    {
    }

    public override void AddAdditionalEffect ()
    {
        base.AddAdditionalEffect ();
    }


	protected override void CheckTime()
	{
		// Whole-round or longer durations never count down, so they never trigger an escape.
		if (totalOfExecuteTime < BattleEffect.BattleEffectOverTimeEnum.BattleEffectOverTimeIsWholeRound)
		{
			currentOfExecuteTime ++;
			
			if (currentOfExecuteTime >= totalOfExecuteTime && !this.isRetard)
			{
				// Removes itself with a log, clears every other effect without logging, then
				// escapes.
				RemoveAdditionalEffect(true);
				AdditionalEffectManager.GetInstance().DestroyAllAdditionalEffect(defenderPlayer, false);
				defenderPlayer.Escape();
			}
		}
	}
}
