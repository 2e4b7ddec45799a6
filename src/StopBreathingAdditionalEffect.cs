/*
 * Applies the same stopped state as paralysis and sets the defender's type to Paralysis. On add,
 * the defender leaves the battle, its order ball is marked or a free one is claimed, the queued
 * action and skill check are cleared, and it turns dark grey. ExecuteForTime waits for
 * HurtComplete and flags a queued action as ignored, while OverTimeAction skips the defender's
 * round. Removal clears the state and, while the defender lives and the fight continues, returns
 * it to the battle with a new ball.
 */
using UnityEngine;

public class StopBreathingAdditionalEffect : AdditionalHarmfulEffect
{
	public StopBreathingAdditionalEffect()
	{
		additionalEffectType = ConflictRelationType.PoisonParalyChaosSilence;
		Priority = 3;
	}

	/// <summary>
	/// Only unsubscribes itself once the event's string form is HurtComplete, ending the listener
	/// added in ExecuteForTime.
	/// </summary>
	private void StateEventHandler(Spine.AnimationState state, int trackIndex, Spine.Event e)
	{
		if (e.ToString() == "HurtComplete")
		{
			defenderPlayer.skeletonAnimation.state.Event -= new Spine.AnimationState.EventDelegate(StateEventHandler);
		}
	}

	public override void AddAdditionalEffect()
	{
		base.AddAdditionalEffect();
		defenderPlayer.RemoveFromBattle();
		// The state recorded is Paralysis, not a separate value; removal resets it to None.
		defenderPlayer.additionalEffectType = AdditionalEffectType.Paralysis;
		defenderPlayer.SetReadyAnimation(false);
		BattleOrderBall battleOrderBall = null;
		// The defender's own ball is reused if present. Otherwise the manager's empty ball is
		// linked both ways, and if there is none the defender has no ball.
		if (defenderPlayer.battleOrderBall != null)
		{
			battleOrderBall = defenderPlayer.battleOrderBall;
			battleOrderBall.hasAction = true;
			battleOrderBall.battleOrderBallStatus = BattleOrderBallStatus.FullAndMark;
		}
		else
		{
			BattleOrderBallManager component = GameObject.Find("Battle").GetComponent<BattleOrderBallManager>();
			if (component != null)
			{
				battleOrderBall = component.GetEmptyBattleOrderBall();
				if (battleOrderBall != null)
				{
					battleOrderBall.battlePlayer = defenderPlayer;
					defenderPlayer.battleOrderBall = battleOrderBall;
					battleOrderBall.hasAction = true;
					battleOrderBall.battleOrderBallStatus = BattleOrderBallStatus.FullAndDrop;
				}
			}
		}
		// Dropping the action and resetting hasCreateAction discards anything the defender had
		// queued.
		if (defenderPlayer.actorBehavior != null)
		{
			defenderPlayer.actorBehavior = null;
			defenderPlayer.hasCreateAction = false;
		}
		if (defenderPlayer.battleCheckUseSkillObject != null)
		{
			defenderPlayer.battleCheckUseSkillObject = null;
		}
		defenderPlayer.SetNormalColor(new UnityEngine.Color(0.25f, 0.25f, 0.25f, 1f));
	}

	public override void ExecuteForTime()
	{
		// Every call adds another subscription, each removed by one HurtComplete event.
		defenderPlayer.skeletonAnimation.state.Event += new Spine.AnimationState.EventDelegate(StateEventHandler);
		if (defenderPlayer.actorBehavior != null)
		{
			defenderPlayer.actorBehavior.isIgnore = true;
		}
	}

	/// <summary>
	/// Sets skipThisRound so the defender loses its round while the effect lasts.
	/// </summary>
	public override void OverTimeAction()
	{
		defenderPlayer.skipThisRound = true;
	}

	public override void RemoveAdditionalEffect(bool flag)
	{
		// Cleared before the base removal runs.
		defenderPlayer.additionalEffectType = AdditionalEffectType.None;
		base.RemoveAdditionalEffect(flag);
		// Rejoins only if alive and the fight is not over; the manager is found by name each time.
		if (defenderPlayer.playerStatus == PlayerStatus.Alive && !GameObject.Find("Battle").GetComponent<BattleOrderBallManager>().isFightOver)
		{
			defenderPlayer.AddToBattle();
			defenderPlayer.SetReadyAnimation(false);
			if (defenderPlayer is BattleFriend)
			{
				// A friend that has not attacked gets a new ball. One that has is put at index 0
				// with its action marked used and its panel disabled.
				if (!defenderPlayer.attacked)
				{
					GameObject.Find("Battle").GetComponent<BattleOrderBallManager>().InsertNewBall(false);
				}
				else
				{
					GameObject.Find("Battle").GetComponent<BattleOrderBallManager>().InSertEmenyBall(defenderPlayer, 0, true);
					defenderPlayer.battleOrderBall.hasAction = true;
					(defenderPlayer as BattleFriend).DisableBattlePanel();
				}
			}
			else
			{
				// The int Random.Range excludes its upper bound: 5 balls give a count of 4 and an
				// index of 0 to 3.
				int count = GameObject.Find("Battle").GetComponent<BattleOrderBallManager>().getBallListCount() - 1;
				int num = Random.Range(0, count);
				// Guards against a result of -1 by using index 0.
				if (num == -1)
				{
					num = 0;
				}
				GameObject.Find("Battle").GetComponent<BattleOrderBallManager>().InSertEmenyBall(defenderPlayer, num, true);
			}
		}
	}
}
