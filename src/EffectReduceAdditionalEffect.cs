/*
 * Helpful effect that reduces the impact of a chosen effect category. The conflict check accepts
 * it immediately when it meets a helpful effect of its own type but a different category.
 */
using UnityEngine;

public class EffectReduceAdditionalEffect : AdditionalHelpfulEffect {
	
	public EffectReduceAdditionalEffect()
	{
		additionalEffectType = ConflictRelationType.EFFECTREDUCE;
		Priority = BattleGameManager.PRIORITY_ADDITIONALEFFECT_DEFAULT;
	}

	public double GetEffectReduceRate(){
		// Returns the raw attached value without the relative or fixed handling used elsewhere.
		return battleMAttachedEffectDetail.attached_effect_value;
	}

	// 影響効果を削減するかどうかを返す
	public bool IsReduceEffect(int effectCategoryId){
		// Matches on m_reduce_attached_effect_category_id, not on this effect's own category.
		return battleMAttachedEffectDetail.m_reduce_attached_effect_category_id == effectCategoryId;
	}

	/// <summary>
	/// Replaces the base removal chain with list removal, icon removal, unsubscription and an
	/// optional log.
	/// </summary>
	public override void RemoveAdditionalEffect (bool flag)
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
