/*
 * Harmful chaos effect that marks the defender, tints it yellow and, for friends, inserts an
 * action into the battle order each turn.
 */
using UnityEngine;

public class ChaosAdditionalEffect : AdditionalHarmfulEffect {

    public ChaosAdditionalEffect()
    {
        additionalEffectType = ConflictRelationType.PoisonParalyChaosSilence;
        Priority = BattleGameManager.PRIORITY_ADDITIONALEFFECT_DEFAULT;
        // Passed as isRetard, the same flag EscapeAdditionalEffect's CheckTime checks before
        // acting on expiry.
        isRetard = true;
    }

    public override void AddAdditionalEffect()
    {
        defenderPlayer.additionalEffectType = AdditionalEffectType.Chaos;
        defenderPlayer.SetHurtAnimation();
        defenderPlayer.SetNormalColor(new Color(1, 1, 0, 1));

        // Runs before base.AddAdditionalEffect, so the action is queued at once.
        insertAction();

        base.AddAdditionalEffect();
    }

    private void insertAction()
    {
            MyDebug.Log("defenderPlayer  ==  " + defenderPlayer);
            // hasCreateAction limits insertion to once until the next turn resets it; enemies
            // never get an inserted action.
            if (!defenderPlayer.hasCreateAction && defenderPlayer is BattleFriend)
            {
                defenderPlayer.hasCreateAction = true;
                GameObject.Find("Battle").GetComponent<BattleOrderBallManager>().InsertToEmptyBattleOrderBall(defenderPlayer);
                ((defenderPlayer as BattleFriend)).RemoveSingleEvent(false);
            }
    }

    public override void ExecuteForTurn()
    {
        // Clears the flag and chosen skill so insertAction can queue a fresh action this turn.
        defenderPlayer.hasCreateAction = false;
        defenderPlayer.battleCheckUseSkillObject = null;
        insertAction();
        base.ExecuteForTurn();
    }

    /// <summary>
    /// Left empty, so expiry runs no over-time behavior of its own.
    /// </summary>
    public override void OverTimeAction()
    {
     
    }

    public override void RemoveAdditionalEffect(bool flag)
    {
        // Resets the player's state before the base removal drops the effect from the harmful
        // list.
        defenderPlayer.additionalEffectType = AdditionalEffectType.None;
        base.RemoveAdditionalEffect(flag);
    }
}
