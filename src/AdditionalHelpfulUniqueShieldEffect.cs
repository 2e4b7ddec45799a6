/*
 * Helpful effect that plays guard visuals and sounds at each stage of its life. CreateEffect first
 * reads the unit-skill master to set the target mode, the side and the category. CreateGuardEffect
 * then builds params from the category master and passes them to InstantiateGuardEffect, which
 * places the effect and plays any sound. A hit, a turn tick, expiry and a repeat ShowEffect map to
 * the DAMAGE, CONTINUE, BREAK and INVOKE options.
 */
using UnityEngine;
using Game;
using Game.MasterEntities;
using Game.Api.Model.BattleResponse.Param;
using Game.Scene.Common;
using GlobalData = Game.GlobalData;

public class AdditionalHelpfulUniqueShieldEffect : AdditionalHelpfulEffect {
  public bool isMultiple = false;
  public bool isOppositeSideFromActor;
  public int m_attached_effect_category_id;

  public AdditionalHelpfulUniqueShieldEffect() {
  }
    
  /// <summary>
  /// Forces creation so that multi-target shields still play a hit effect when the attacker and
  /// defender differ.
  /// </summary>
  public virtual void ExecuteForHit() {
    CreateGuardEffect(EfyuiOption.DAMAGE, isMultiple, true);
  }
  protected virtual void InstantiateGuardEffect(EffectCreateParams param, bool ismultiple, bool isForceCreate = false) {
    EfyuiTransform transform;
    // In multi-target mode the effect is spawned only when the attacker is also the defender or
    // creation is forced; otherwise nothing is shown and no sound is played.
    if (ismultiple) {
      if(attackerPlayer == defenderPlayer || isForceCreate) {
        transform = EfyuiTransformFetch.GetTransform(attackerPlayer, isOppositeSideFromActor, true);
      } else {
        return;
      }
    } else {
      transform = EfyuiTransformFetch.GetTransform(attackerPlayer, isOppositeSideFromActor, false, defenderPlayer);
    }
    
    string fullEffectName = param.GetFullName();
    // The sound lookup below runs even when no effect name was resolved.
    if(!string.IsNullOrEmpty(fullEffectName)) {
      EffectManager.Instance.InstantiateEffect(
          fullEffectName, transform.position, transform.rotation, Vector3.one,
          GameObject.Find("Battle/Effect").transform, null);
    }

    EffectTransitionState transitionState = EffectResourceLoader.Instance.GetEffectTransitionStateData().GetEffectTransitionState(param.name, param.triggerNames);
    
    if(transitionState != null && !string.IsNullOrEmpty(transitionState.parameter.sound_resource_name)){
      new CriAtomSourceCreator().CreateSE(transitionState.parameter.sound_resource_name);
    }
  }

  private void SetParameter(BattleMAttachedEffectDetail _battleMAttachedEffectDetail, int _unitSkillId) {
    MUnitSkill unitskillmap =  GlobalData.MasterData.unitSkillHb[_unitSkillId] as MUnitSkill;
    
    // An effect_range of 1 means single-target and any other value means multiple. A
    // unit_skill_type below 4 sets isOppositeSideFromActor false; 4 and above sets it true.
    isMultiple = unitskillmap.effect_range == 1 ? false : true;
    isOppositeSideFromActor = unitskillmap.unit_skill_type < 4 ? false : true;
    
    m_attached_effect_category_id = _battleMAttachedEffectDetail.m_attached_effect_category_id;
  }

  protected virtual EffectCreateParams CreateEffectParams(EfyuiOption option, bool ismultiple, bool isForceCreate = false) {
    EffectCreateParams param = new EffectCreateParams();

    var collection = (GlobalData.MasterData.attachedEffectCategoryHb[m_attached_effect_category_id] as MAttachedEffectCategory);
    // The name is null when the category record is missing. The multi-target form uses
    // whole_effect_resource_name. The option is added even when no name was set.
    string name = collection == null ? null : (ismultiple ? collection.whole_effect_resource_name : collection.effect_resource_name);

    if (collection != null && !string.IsNullOrEmpty(name)) {
      param.SetNameAndOptions(name);
    }
    param.AddOption(option);

    return param;
  }

  protected void CreateGuardEffect(EfyuiOption option, bool ismultiple, bool isForceCreate = false) {
    EffectCreateParams param = CreateEffectParams(option, ismultiple, isForceCreate);
    InstantiateGuardEffect(param, ismultiple, isForceCreate);
  }

  /// <summary>
  /// The first call only sets isShowStageEffect; each later call plays the INVOKE effect.
  /// </summary>
  public override void ShowEffect() {
    if (!isShowStageEffect) {
      isShowStageEffect = true;
    } else {
      CreateGuardEffect(EfyuiOption.INVOKE, isMultiple, false);
    }
  }

  public override void CreateEffect(BattlePlayer attackerPlayer, BattlePlayer defenderPlayer, BattleMAttachedEffectDetail _battleMAttachedEffectDetail, int _unitSkillId) {
    // Fills isMultiple, the side and the category id before the base CreateEffect runs.
    SetParameter(_battleMAttachedEffectDetail, _unitSkillId);
    base.CreateEffect(attackerPlayer, defenderPlayer, _battleMAttachedEffectDetail, _unitSkillId);
  }

  public override void OverTimeAction() {
    base.OverTimeAction();
    CreateGuardEffect(EfyuiOption.BREAK, isMultiple, false);
  }

  public override void ExecuteForTurn() {
    CreateGuardEffect(EfyuiOption.CONTINUE, isMultiple, false);
    // Unsubscribing here means CONTINUE plays on the first turn tick only. The delegate list being
    // invoked is a snapshot, so other effects still run in this tick.
    AdditionalEffectManager.GetInstance().executeAdditionalEffectForTurn -= ExecuteForTurn;
    CheckTime();
  }
}
