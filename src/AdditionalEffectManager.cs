/*
 * Applies status effects to battle players and keeps them in step through one shared instance.
 * AddAdditionalEffect first runs CheckConflictRelations against the target's harmful list and then
 * its helpful list; that check can remove or weaken effects already present. If the new effect is
 * accepted, it goes into the list that matches its runtime type. Its handlers are then subscribed,
 * ExecuteImmediately runs, and finally the effect's own AddAdditionalEffect runs. Per-turn ticks
 * go through the shared executeAdditionalEffectForTurn event, and per-time ticks go through each
 * player's own controller. Removal overrides on the effects call DestroyAdditionalEffect to undo
 * the subscriptions.
 */
using UnityEngine;
using Game.MasterEntities;
using Game.Api.Model.BattleResponse.Param;

public class AdditionalEffectManager
{

    /// <summary>
    /// Created eagerly once and returned by GetInstance, so every caller shares the same events and
    /// conflict state.
    /// </summary>
    private static AdditionalEffectManager ADDITIONALEFFECTMANAGER = new AdditionalEffectManager();
    public delegate void RemoveAdditionalEffect(bool flag);
    /// <summary>
    /// Each added effect subscribes its RemoveAdditionalEffect here, and
    /// RemoveAdditionalEffectEvent unsubscribes it.
    /// </summary>
    public event RemoveAdditionalEffect removeAdditionalEffect;

    public delegate void ExecuteAdditionalEffectForTurn();
    /// <summary>
    /// A multicast list of every live effect's ExecuteForTurn, raised by ExecuteForTurn. Some
    /// effects unsubscribe themselves from inside their handler.
    /// </summary>
    public event ExecuteAdditionalEffectForTurn executeAdditionalEffectForTurn;

    /// <summary>
    /// Holds the result of the last CheckConflictRelations call; true means the incoming effect may
    /// be added.
    /// </summary>
    private bool hasSameAddAdditionalEffect;

    private AdditionalEffect currentAdditionalEffect;


    public static AdditionalEffectManager GetInstance()
    {
        return ADDITIONALEFFECTMANAGER;
    }

    /// <summary>
    /// Returns true only when the effect was appended to one of the player's lists. Effects marked
    /// isIgnore return false before any conflict check runs, so nothing already on the player
    /// changes.
    /// </summary>
    public bool AddAdditionalEffect(BattlePlayer battlePlayer, AdditionalEffect additionalEffect)
    {
        bool isAdded = false;

        if (additionalEffect.isIgnore)
        {
            return isAdded;
        }

        // Even when this returns false, existing effects may already have been removed or had
        // their attached_effect_value reduced.
        hasSameAddAdditionalEffect = CheckConflictRelations(battlePlayer, additionalEffect);

        if (hasSameAddAdditionalEffect)
        {
            // Effects deriving from AdditionalHelpfulEffect go to the helpful list; every other
            // type is cast to AdditionalHarmfulEffect for the harmful list.
            if (additionalEffect is AdditionalHelpfulEffect)
            {
                battlePlayer.additionalHelpfulEffectList.Add(additionalEffect as AdditionalHelpfulEffect);
            }
            else
            {
                battlePlayer.additionalHarmfulEffectList.Add(additionalEffect as AdditionalHarmfulEffect);
            }

            // Subscribing happens before the effect's own AddAdditionalEffect, so
            // ExecuteImmediately always runs first.
            AddAdditionalEffectEvent(battlePlayer, additionalEffect);

            additionalEffect.AddAdditionalEffect();
            isAdded = true;
        }


        return isAdded;
    }

    /// <summary>
    /// The per-time handler goes on the target player's own controller, while the remove and
    /// per-turn handlers go on this shared instance.
    /// </summary>
    private void AddAdditionalEffectEvent(BattlePlayer battlePlayer, AdditionalEffect additionalEffect)
    {
        removeAdditionalEffect += additionalEffect.RemoveAdditionalEffect;
        battlePlayer.battlePlayerAdditionalEffectController.executeAdditionalEffectForTime += additionalEffect.ExecuteForTime;
        executeAdditionalEffectForTurn += additionalEffect.ExecuteForTurn;
        additionalEffect.ExecuteImmediately();
    }

    /// <summary>
    /// Mirrors AddAdditionalEffectEvent for all three handlers. Removing a handler that was never
    /// added is a no-op in C#.
    /// </summary>
    private void RemoveAdditionalEffectEvent(BattlePlayer battlePlayer, AdditionalEffect additionalEffect)
    {
        removeAdditionalEffect -= additionalEffect.RemoveAdditionalEffect;
        battlePlayer.battlePlayerAdditionalEffectController.executeAdditionalEffectForTime -= additionalEffect.ExecuteForTime;
        executeAdditionalEffectForTurn -= additionalEffect.ExecuteForTurn;
    }

    /// <summary>
    /// Returns whether the incoming effect may be added. It walks the harmful list, then the
    /// helpful list, comparing by additionalEffectType and then by category. Cases can end in
    /// rejection, in replacing the existing effect, or in the two values offsetting each other.
    /// </summary>
    private bool CheckConflictRelations(BattlePlayer battlePlayer, AdditionalEffect additionalEffect)
    {
        bool isContinueAdd = true;

        // Enemies never accept chaos, and no list is inspected.
        if ((battlePlayer is BattleEnemy) && (additionalEffect is ChaosAdditionalEffect))
        {
            return false;
        }

        // マイナス状態
        for (int i = 0; i < battlePlayer.additionalHarmfulEffectList.Count; i++)
        {
            // Same type and same category: a strictly larger incoming value replaces the existing
            // effect without a log. The newcomer's duration is set to the old remainCount()+1; for
            // example, 2 turns left gives 3. An equal or smaller value is logged as a conflict and
            // rejected.
            AdditionalEffect addedAdditionalEffect = battlePlayer.additionalHarmfulEffectList[i];


            if (addedAdditionalEffect.additionalEffectType == additionalEffect.additionalEffectType)
            {

                if (addedAdditionalEffect.battleMAttachedEffectDetail.AttachedEffectCategoryId == additionalEffect.battleMAttachedEffectDetail.AttachedEffectCategoryId)
                {

                    if (addedAdditionalEffect.battleMAttachedEffectDetail.attached_effect_value < additionalEffect.battleMAttachedEffectDetail.attached_effect_value)
                    {
                        addedAdditionalEffect.RemoveAdditionalEffect(false);
                        additionalEffect.reSetTotalOfExecuteTime(addedAdditionalEffect.remainCount() + 1);
                    }
                    else
                    {
                        string logText = battlePlayer.battlePropertyObject.name + Game.Language.LanguageJP.Additional_Conflict_Relations;
                        BattleLogUtil.AddLog(-1, false, logText);
                        return false;
                    }
                }
                else
                {

                    // In this branch the "old" variables belong to the incoming effect and the
                    // unprefixed ones to the existing effect. Both categories are looked up in the
                    // battle response category table by id.
                    BattleMAttachedEffectDetail oldBattleMAttachedEffectDetail = additionalEffect.battleMAttachedEffectDetail;
                    BattleMAttachedEffectCategroy oldMBattleMAttachedEffectCategroy = Game.GlobalData.BattleData.battleResponsData.param.m_attachedeffectcategory_hb[oldBattleMAttachedEffectDetail.m_attached_effect_category_id] as BattleMAttachedEffectCategroy;

                    BattleMAttachedEffectDetail battleMAttachedEffectDetail = addedAdditionalEffect.battleMAttachedEffectDetail;
                    BattleMAttachedEffectCategroy attachedeffectcategory = Game.GlobalData.BattleData.battleResponsData.param.m_attachedeffectcategory_hb[battleMAttachedEffectDetail.m_attached_effect_category_id] as BattleMAttachedEffectCategroy;

                    // An incoming category with a positive debuff_priority above the existing
                    // one's removes the existing effect with a log. The i-- is needed because that
                    // removal takes the item out of this same list, so the item that slides into
                    // index i is checked next.
                    if (attachedeffectcategory != null && oldMBattleMAttachedEffectCategroy != null && oldMBattleMAttachedEffectCategroy.debuff_priority > 0 && oldMBattleMAttachedEffectCategroy.debuff_priority > attachedeffectcategory.debuff_priority)
                    {
                        addedAdditionalEffect.RemoveAdditionalEffect(true);
                        i--;
                        continue;
                    }

                    // An incoming effect with a positive priority that did not outrank the
                    // existing one is rejected.
                    if (oldMBattleMAttachedEffectCategroy != null && oldMBattleMAttachedEffectCategroy.debuff_priority > 0)
                    {
                        return false;
                    }

                    // Stat effects of the same type but a different category coexist, so scanning
                    // simply moves on.
                    if (additionalEffect.additionalEffectType == ConflictRelationType.INT || additionalEffect.additionalEffectType == ConflictRelationType.MEN ||
                        additionalEffect.additionalEffectType == ConflictRelationType.STR || additionalEffect.additionalEffectType == ConflictRelationType.VIT)
                    {
                        continue;
                    }

                    // Values offset each other. If existing 0.5 meets incoming 0.2, the existing
                    // value drops to 0.3 and the newcomer is rejected. If existing 0.2 meets
                    // incoming 0.5, the newcomer keeps 0.3, inherits remainCount()+1, and the
                    // existing effect is removed with a log. Equal values fall through to the
                    // second path and leave the newcomer at 0.
                    if (addedAdditionalEffect.battleMAttachedEffectDetail.attached_effect_value > additionalEffect.battleMAttachedEffectDetail.attached_effect_value)
                    {
                        addedAdditionalEffect.battleMAttachedEffectDetail.attached_effect_value = addedAdditionalEffect.battleMAttachedEffectDetail.attached_effect_value - additionalEffect.battleMAttachedEffectDetail.attached_effect_value;
                        return false;
                    }

                    additionalEffect.battleMAttachedEffectDetail.attached_effect_value = additionalEffect.battleMAttachedEffectDetail.attached_effect_value - addedAdditionalEffect.battleMAttachedEffectDetail.attached_effect_value;
                    additionalEffect.reSetTotalOfExecuteTime(addedAdditionalEffect.remainCount() + 1);

                    addedAdditionalEffect.RemoveAdditionalEffect(true);

                }
            }
            else if (additionalEffect.battleMAttachedEffectDetail.m_attached_effect_category_id == 101 && addedAdditionalEffect.battleMAttachedEffectDetail.m_attached_effect_category_id == 1)
            {
                addedAdditionalEffect.RemoveAdditionalEffect(true);
                return false;
            }
        }

        // プラス状態
        for (int i = 0; i < battlePlayer.additionalHelpfulEffectList.Count; i++)
        {
            // Here the naming flips: unprefixed variables are the incoming effect and "old" ones
            // are the existing effect.
            AdditionalEffect addedAdditionalEffect = battlePlayer.additionalHelpfulEffectList[i];
            if (addedAdditionalEffect.additionalEffectType == additionalEffect.additionalEffectType)
            {
                if (addedAdditionalEffect.battleMAttachedEffectDetail.AttachedEffectCategoryId == additionalEffect.battleMAttachedEffectDetail.AttachedEffectCategoryId)
                {

                    if (addedAdditionalEffect.battleMAttachedEffectDetail.attached_effect_value < additionalEffect.battleMAttachedEffectDetail.attached_effect_value)
                    {
                        addedAdditionalEffect.RemoveAdditionalEffect(false);
                        additionalEffect.reSetTotalOfExecuteTime(addedAdditionalEffect.remainCount() + 1);
                    }
                    else
                    {
                        // A weaker or equal incoming effect is rejected either way. A whole-round
                        // one calls ShowEffect on the rejected effect instead of writing the
                        // conflict log.
                        if (additionalEffect.battleMAttachedEffectDetail.attached_effect_turn != BattleEffect.BattleEffectOverTimeEnum.BattleEffectOverTimeIsWholeRound)
                        {
                            string logText = battlePlayer.battlePropertyObject.name + Game.Language.LanguageJP.Additional_Conflict_Relations;
                            BattleLogUtil.AddLog(-1, false, logText);
                        }
                        else
                        {
                            additionalEffect.ShowEffect();
                        }

                        return false;
                    }
                }
                else
                {
                    // A damage-reduction helper of a different category is accepted at once, and
                    // the rest of the helpful list is not checked.
                    if (additionalEffect.additionalEffectType == ConflictRelationType.EFFECTREDUCE)
                    {
                        return true;
                    }

                    BattleMAttachedEffectDetail battleMAttachedEffectDetail = additionalEffect.battleMAttachedEffectDetail;
                    BattleMAttachedEffectCategroy attachedeffectcategory = Game.GlobalData.BattleData.battleResponsData.param.m_attachedeffectcategory_hb[battleMAttachedEffectDetail.m_attached_effect_category_id] as BattleMAttachedEffectCategroy;

                    BattleMAttachedEffectDetail oldBattleMAttachedEffectDetail = addedAdditionalEffect.battleMAttachedEffectDetail;
                    BattleMAttachedEffectCategroy oldMBattleMAttachedEffectCategroy = Game.GlobalData.BattleData.battleResponsData.param.m_attachedeffectcategory_hb[oldBattleMAttachedEffectDetail.m_attached_effect_category_id] as BattleMAttachedEffectCategroy;

                    // Unlike the harmful branch, any higher incoming priority wins here, even a
                    // zero or negative one. The i-- again compensates for the self-removal from
                    // this list.
                    if (oldMBattleMAttachedEffectCategroy != null && attachedeffectcategory != null && attachedeffectcategory.debuff_priority > oldMBattleMAttachedEffectCategroy.debuff_priority)
                    {
                        addedAdditionalEffect.RemoveAdditionalEffect(true);
                        i--;
                        continue;
                    }


                    if (additionalEffect.additionalEffectType == ConflictRelationType.INT || additionalEffect.additionalEffectType == ConflictRelationType.MEN || additionalEffect.additionalEffectType == ConflictRelationType.STR || additionalEffect.additionalEffectType == ConflictRelationType.VIT)
                    {
                        continue;
                    }

                    // The priority rejection below runs only after the value comparison, which is
                    // the reverse of the harmful branch's order.
                    if (addedAdditionalEffect.battleMAttachedEffectDetail.attached_effect_value > additionalEffect.battleMAttachedEffectDetail.attached_effect_value)
                    {
                        addedAdditionalEffect.battleMAttachedEffectDetail.attached_effect_value = addedAdditionalEffect.battleMAttachedEffectDetail.attached_effect_value - additionalEffect.battleMAttachedEffectDetail.attached_effect_value;
                        return false;
                    }

                    if (attachedeffectcategory.debuff_priority > 0)
                    {
                        return false;
                    }

                    additionalEffect.battleMAttachedEffectDetail.attached_effect_value = additionalEffect.battleMAttachedEffectDetail.attached_effect_value - addedAdditionalEffect.battleMAttachedEffectDetail.attached_effect_value;
                    additionalEffect.reSetTotalOfExecuteTime(addedAdditionalEffect.remainCount() + 1);



                    addedAdditionalEffect.RemoveAdditionalEffect(true);



                }
            }
            else if (additionalEffect.battleMAttachedEffectDetail.m_attached_effect_category_id == 1 && addedAdditionalEffect.battleMAttachedEffectDetail.m_attached_effect_category_id == 101)
            {
                addedAdditionalEffect.RemoveAdditionalEffect(true);
                return false;
            }
        }

        // Reached only when no rule rejected the newcomer.
        return isContinueAdd;
    }

    /// <summary>
    /// Only unsubscribes the handlers; removal from the list and icon cleanup are done by the
    /// effect's own RemoveAdditionalEffect before it calls this.
    /// </summary>
    public void DestroyAdditionalEffect(BattlePlayer battlePlayer, AdditionalEffect additionalEffect)
    {
        RemoveAdditionalEffectEvent(battlePlayer, additionalEffect);
        additionalEffect = null;
    }

    /// <summary>
    /// The while loop ends only because each harmful RemoveAdditionalEffect takes index 0 out of
    /// the list. The helpful list is walked backwards so that removals don't shift unvisited items.
    /// Helpful effects whose execute time is the invalid-effect marker stay in place.
    /// </summary>
    public void DestroyAllAdditionalEffect(BattlePlayer battlePlayer, bool flag)
    {
        while (battlePlayer.additionalHarmfulEffectList.Count > 0)
        {
            battlePlayer.additionalHarmfulEffectList[0].RemoveAdditionalEffect(flag);
        }

        for (int i = battlePlayer.additionalHelpfulEffectList.Count - 1; i >= 0; i--)
        {
            if (battlePlayer.additionalHelpfulEffectList[i].GetExcuteTime() != BattleEffect.BattleEffectOverTimeEnum.BattleEffectOverTimeIsInvalidEffect)
            {
                battlePlayer.additionalHelpfulEffectList[i].RemoveAdditionalEffect(flag);
            }
        }
    }

    /// <summary>
    /// The event field is null when nothing is subscribed, hence the check.
    /// </summary>
    public void ExecuteForTurn()
    {
        if (executeAdditionalEffectForTurn != null)
        {
            executeAdditionalEffectForTurn();
        }
    }

    /// <summary>
    /// Returns the first helpful effect of runtime type T, or null; the harmful list is not
    /// searched.
    /// </summary>
    public static T CheckOnlySwordSkillAdditionalEffect<T>(BattlePlayer battlePlayer) where T : AdditionalHelpfulEffect
    {
        for (int i = 0; i < battlePlayer.additionalHelpfulEffectList.Count; i++)
        {
            AdditionalHelpfulEffect helpfullEffect = battlePlayer.additionalHelpfulEffectList[i];

            if (helpfullEffect is T)
            {
                return helpfullEffect as T;
            }
        }

        return null;
    }
}
