/*
 * Whole-round damage-reduction shield that always uses the single-target guard visuals and removes
 * itself without the inherited removal chain.
 */
using UnityEngine;
using System.Collections.Generic;

using Game.Api.Model.BattleResponse.Param;
using Game.MasterEntities;

public class AttackDamageReductionAdditionalEffect : AdditionalHelpfulUniqueShieldEffect
{
    public AttackDamageReductionAdditionalEffect()
    {
        additionalEffectType = ConflictRelationType.DAMAGEREDUCTION;

        Priority = BattleGameManager.PRIORITY_ADDITIONALEFFECT_DEFAULT;
    }
		
   
    /// <summary>
    /// Adds nothing; it only forwards to the shield base, which sets the parameters.
    /// </summary>
    public override void CreateEffect(BattlePlayer attackerPlayer, BattlePlayer defenderPlayer, BattleMAttachedEffectDetail _battleMAttachedEffectDetail, int _unitSkillId)
    {
        base.CreateEffect(attackerPlayer, defenderPlayer, _battleMAttachedEffectDetail, _unitSkillId);
    }

    public override void AddAdditionalEffect()
    {
        // Forces a whole-round duration before the base add, overriding whatever the detail set.
        totalOfExecuteTime = BattleEffect.BattleEffectOverTimeEnum.BattleEffectOverTimeIsWholeRound;
        base.AddAdditionalEffect();
    }

    public override void ExecuteForHit()
    {
        // Passes false instead of isMultiple, so the single-target resource and transform are
        // always used.
        CreateGuardEffect(EfyuiOption.DAMAGE, false, true);
    }

    public override void ExecuteForTurn()
    {
        CreateGuardEffect(EfyuiOption.CONTINUE, false, false);
        AdditionalEffectManager.GetInstance().executeAdditionalEffectForTurn -= ExecuteForTurn;
        CheckTime();
    }

    /// <summary>
    /// Plays BREAK without calling base.OverTimeAction.
    /// </summary>
    public override void OverTimeAction()
    {
        CreateGuardEffect(EfyuiOption.BREAK, false, false);
    }
		
    /// <summary>
    /// Does its own list removal, icon removal, unsubscription and optional log instead of calling
    /// base.RemoveAdditionalEffect.
    /// </summary>
    public override void RemoveAdditionalEffect(bool flag)
    {
        defenderPlayer.additionalHelpfulEffectList.Remove(this);
        if (getIconName() != string.Empty && isRemoveIconImage())
        {
            defenderPlayer.removeAdditionalEffectIcon(getIconName());
        }

        AdditionalEffectManager.GetInstance().DestroyAdditionalEffect(defenderPlayer, this);
        if (flag)
        {
            ShowInfoOnLogPanelForRemove();
        }
    }
}
