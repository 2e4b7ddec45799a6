/*
 * Applies a battle item that attaches an effect to a player, removes harmful effects, or both, and
 * reports whether anything happened. CheckIsCanUse repeats the attach gates without changing
 * state, so edits to one method need matching edits to the other. An attach is refused for a dead
 * player, for an effect already present at equal or higher value, or for an elemental mismatch.
 * Some category ids also need a usable skill and points below their cap. Removal clears either
 * every harmful effect (id 99) or the first harmful effect of one category.
 */
using System.Collections.Generic;
using Game.Api.Model.BattleResponse.Player;
using Game.GlobalData;
using Game.Api.Model.BattleResponse.Param;
public class AddSubStateMedicine : MedicineBase {
    public override bool Calculation(BattlePlayer battleplayer, BattleItem battleItem) {

		bool result = false;
        // 付与処理
        var effect = battleItem.GetAddAttachedEffectDetail();
        // An item without an attach detail goes straight to removal, and result stays false unless
        // removal succeeds.
        if (effect != null) {
			if (battleplayer.playerStatus != PlayerStatus.Dead && !checkIsHasThisAdditionalEffect (effect,battleplayer)
			    && CheckElementalLimit (battleplayer, effect)) {
				// Categories 107 and 114 need an unsilenced player with a sword skill, and 107 is
				// also refused once sword skill points equal the battle-wide maximum.
				if (effect.m_attached_effect_category_id == 107 ||
				    effect.m_attached_effect_category_id == 114) {
					if (battleplayer.CheckIfSilence () ||
						battleplayer.battlePropertyObject.battleSwordSkill == null) {
						return false;
					}
					if (effect.m_attached_effect_category_id == 107 &&
					    battleplayer.battlePropertyObject.swordSkillPoint == BattleData.battleResponsData.param.m_skillpointmax.skill_point_max) {
						return false;
					}
				}
				// Categories 108 and 110 need an unsilenced player with a unit skill list, and 108
				// is also refused when unit skill points already equal the player's own total.
				if (effect.m_attached_effect_category_id == 108 ||
				    effect.m_attached_effect_category_id == 110) {
					if (battleplayer.CheckIfSilence () || battleplayer.battlePropertyObject.playerBattleUnitSkillList == null) {
						return false;
					}
					if (effect.m_attached_effect_category_id == 108 &&
					    battleplayer.battlePropertyObject.unitSkillPoint == battleplayer.battlePropertyObject.totalUnitSkillPoint) {
						return false;
					}
				}
                // The effect factory takes a list of ids, so the single id is wrapped, and the
                // player fills both player arguments.
                var listId = new List<int>();
                listId.Add(effect.ID);
                // 付与処理
                AdditionalEffectFactory.createEffect(battleplayer, battleplayer, null, listId, true, true);
				CreateItemUseEffect (battleplayer, battleItem);
				result = true;
			}
        }
        // 解除処理
        if(battleItem.GetRemovalAttachedEffectCategoryId() > 0){
            // 全解除の場合
            if (battleItem.GetRemovalAttachedEffectCategoryId() == 99) {
                if (battleplayer.additionalHarmfulEffectList.Count > 0) {
                    // Each pass removes element 0, so the loop relies on RemoveAdditionalEffect
                    // taking that effect out of the list. With three harmful effects it runs three
                    // times.
                    while (battleplayer.additionalHarmfulEffectList.Count > 0) {
                        battleplayer.additionalHarmfulEffectList[0].RemoveAdditionalEffect(true);
                    }
					result = true;
                }
			}
			else {
                // 特定の1種類解除の場合
                for (int i = 0; i < battleplayer.additionalHarmfulEffectList.Count; i++) {
					if (battleItem.GetRemovalAttachedEffectCategoryId () ==
					    battleplayer.additionalHarmfulEffectList [i].battleMAttachedEffectDetail.m_attached_effect_category_id) {
						battleplayer.additionalHarmfulEffectList [i].RemoveAdditionalEffect (true);
						result = true;
						break;
					}
                }
            }
			// This runs whenever a removal id is set, so an item that both attaches and removes
			// creates the use effect twice.
			CreateItemUseEffect (battleplayer, battleItem);
        }
		return result;
    }

	/// <summary>
	/// Predicts whether Calculation would act, without creating or removing effects. Its removal
	/// checks also require the player to be alive.
	/// </summary>
	public override bool CheckIsCanUse(BattlePlayer battleplayer, BattleItem battleItem) {
		bool result = false;
		// 付与処理
		var effect = battleItem.GetAddAttachedEffectDetail();
		if (effect != null){
			if (battleplayer.playerStatus != PlayerStatus.Dead && !checkIsHasThisAdditionalEffect (effect,battleplayer) 
				&& CheckElementalLimit (battleplayer,effect)) {
				if (effect.m_attached_effect_category_id == 107 ||
				    effect.m_attached_effect_category_id == 114) {
					if (battleplayer.CheckIfSilence () ||
						battleplayer.battlePropertyObject.battleSwordSkill == null) {
						return false;
					}
					if (effect.m_attached_effect_category_id == 107 &&
					    battleplayer.battlePropertyObject.swordSkillPoint == BattleData.battleResponsData.param.m_skillpointmax.skill_point_max) {
						return false;
					}
				}
				if (effect.m_attached_effect_category_id == 108 ||
				    effect.m_attached_effect_category_id == 110) {
					if (battleplayer.CheckIfSilence () || battleplayer.battlePropertyObject.playerBattleUnitSkillList == null) {
						return false;
					}
					if (effect.m_attached_effect_category_id == 108 &&
					    battleplayer.battlePropertyObject.unitSkillPoint == battleplayer.battlePropertyObject.totalUnitSkillPoint) {
						return false;
					}
				}
				result = true;
			}
		}
		// 解除処理
		if(battleItem.GetRemovalAttachedEffectCategoryId() > 0){
			// 全解除の場合
			if (battleItem.GetRemovalAttachedEffectCategoryId() == 99) {
                // The body runs only when the list is non-empty, so any living player with at
                // least one harmful effect makes the item usable.
                for (int i = 0; i < battleplayer.additionalHarmfulEffectList.Count; i++) {
                    if (battleplayer.additionalHarmfulEffectList.Count > 0 && battleplayer.playerStatus != PlayerStatus.Dead) {
                        result = true;
                        break;
                    }
                }
			}
			else {
                // 特定の1種類解除の場合
                for (int i = 0; i < battleplayer.additionalHarmfulEffectList.Count; i++) {
					if (battleItem.GetRemovalAttachedEffectCategoryId () ==
					    battleplayer.additionalHarmfulEffectList [i].battleMAttachedEffectDetail.m_attached_effect_category_id &&
						battleplayer.playerStatus != PlayerStatus.Dead) {
						result = true;
						break;
					}
                }
            }
		}
		return result;
	}

	/// <summary>
	/// 実施条件を満たしているか
	/// </summary>
	private bool CheckElementalLimit(BattlePlayer battleplayer, BattleMAttachedEffectDetail bmed){
		// An elemental_limit of 0 places no restriction. Any other value must equal the player's
		// element id, so a limit of 3 passes only for element 3.
		if (bmed.elemental_limit == 0 || bmed.elemental_limit ==  battleplayer.battlePropertyObject.elementalID) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// 効果がすでに付加されているかチェック
	/// </summary>
	/// <returns><c>true</c>, if this additional effect was checked, <c>false</c> otherwise.</returns>
	private bool checkIsHasThisAdditionalEffect(BattleMAttachedEffectDetail bmed, BattlePlayer player){
		// An existing effect of the same category blocks the new one only if its value is at least
		// as large. An existing 20 blocks a new 15 or 20 but not a 25. Both the helpful and the
		// harmful lists are searched.
		for (int i = 0; i < player.additionalHelpfulEffectList.Count; i++) {
			if (bmed.m_attached_effect_category_id == player.additionalHelpfulEffectList [i].battleMAttachedEffectDetail.m_attached_effect_category_id &&
			    bmed.attached_effect_value <= player.additionalHelpfulEffectList [i].battleMAttachedEffectDetail.attached_effect_value) {
				return true;
			}
		}
		for (int i = 0; i < player.additionalHarmfulEffectList.Count; i++) {
			if (bmed.m_attached_effect_category_id == player.additionalHarmfulEffectList [i].battleMAttachedEffectDetail.m_attached_effect_category_id &&
			    bmed.attached_effect_value <= player.additionalHarmfulEffectList [i].battleMAttachedEffectDetail.attached_effect_value) {
				return true;
			}
		}
		return false;
	}
}
