/*
 * Decides whether the current attacker may keep striking a target that has just died, using the
 * static DeadTarget and LastBattlePlayerActorBehavior. CheckIfCanBeOverkillResult allows it only
 * when the last behavior was a normal attack or a sword skill and the attacker is a non-enemy that
 * has a target and passes CompareActorBehavior and CompareActorBehaviorTarget against DeadTarget.
 * Each refusal calls DropDeadTarget, which clears the gunsight target, calls GoUpToHeaven on the
 * dead target and forgets it.
 */
using UnityEngine;

public class BattleOverkillManager : MonoBehaviour
{
    public static BattlePlayer DeadTarget;
    public static ActorBehavior LastBattlePlayerActorBehavior;

    bool CheckHasDeadTarget()
    {
        return ((DeadTarget != null) ? true : false);
    }

    public void Destroy()
    {

    }

    /// <summary>
    /// The checks run in order and stop at the first failure; an enemy attacker never qualifies.
    /// </summary>
    bool CheckIfCanBeOverkill(BattlePlayer battlePlayer)
    {
        if (CheckHasDeadTarget())
        {
            if (battlePlayer is BattleEnemy) 
            {
                return false;
            }
            if (!battlePlayer.hasTarget)
            {
                return false;
            }
            if (!battlePlayer.CompareActorBehavior())
            {
                return false;
            }
            if (!battlePlayer.CompareActorBehaviorTarget(DeadTarget))
            {
                return false;
            }
            return true;
        }
        return false;
    }

    public bool CheckIfCanBeOverkillResult(BattlePlayer currentBattlePlayer)
    {
        // With no current player the dead target is released at once.
        if (currentBattlePlayer == null)
        {
            DropDeadTarget();
            return false;
        }

        if (LastBattlePlayerActorBehavior is NormalAttackBattlePlayerActorBehavior
            || LastBattlePlayerActorBehavior is SwordSkillBattlePlayerActorBehavior)
        {
            if (!CheckIfCanBeOverkill(currentBattlePlayer))
            {
                DropDeadTarget();
                return false;
            }
            return true;
        }
        else
        {
            DropDeadTarget();
            return false;
        }
    }

    public void DropDeadTarget()
    {
        MyDebug.Log("DeadTarget:" + DeadTarget);
        // Does nothing while no dead target is held, so extra calls after a release have no
        // effect.
        if (DeadTarget != null)
        {
            BattleGunsightManager.target = null;
            DeadTarget.GoUpToHeaven();
            DeadTarget = null;
        }
    }
}
