/*
 * Exposes a parameterless event and raises it once for each ExecuteForTime call; with no
 * subscribers, the call does nothing.
 */
using UnityEngine;

public class BattlePlayerAdditionalEffectController
{
	public delegate void ExecuteAdditionalEffectForTime();
	public event BattlePlayerAdditionalEffectController.ExecuteAdditionalEffectForTime executeAdditionalEffectForTime;

	public void ExecuteForTime()
	{
		if (executeAdditionalEffectForTime != null)
		{
			executeAdditionalEffectForTime();
		}
	}
}
