/*
 * Poisons the defender. On add it plays the hurt animation and tints the defender green, and on
 * each turn it applies damage through ChangeLife. The damage is the effect's own value, replaced
 * by getDamage when an OnlySwordSkillAttack effect is present and by 1 under absolute defense. A
 * lethal tick plays the death sequence and skips the base turn handling. A survivable tick plays
 * the hurt animation and the category's visual effect, then calls the base. Removal resets the
 * colour before the base removal.
 */
using UnityEngine;

public class PoisonAdditionalEffect : AdditionalHarmfulEffect
{
	public PoisonAdditionalEffect()
	{
		additionalEffectType = ConflictRelationType.PoisonParalyChaosSilence;
		Priority = 3;
	}

	public override void AddAdditionalEffect()
	{
		base.AddAdditionalEffect();
		defenderPlayer.SetHurtAnimation();
		defenderPlayer.SetNormalColor(new UnityEngine.Color(0f, 1f, 0f, 1f));
	}

	private void StateEventHandler(Spine.AnimationState state, int trackIndex, Spine.Event e)
	{
		if (e.ToString() == "HurtComplete")
		{
			defenderPlayer.skeletonAnimation.state.Event -= new Spine.AnimationState.EventDelegate(StateEventHandler);
		}
	}

	public override void ExecuteForTurn()
	{
		// A non-fixed value is recomputed from totalOfHp on every tick, not once at add time.
		if (!isValueFixed)
		{
			CountValue(defenderPlayer.battlePropertyObject.totalOfHp);
		}
		double num = additionalEffectValue;
		OnlySwordSkillAttackAdditionalEffect onlySwordSkillAttackAdditionalEffect = AdditionalEffectManager.CheckOnlySwordSkillAdditionalEffect<OnlySwordSkillAttackAdditionalEffect>(defenderPlayer);
		if (onlySwordSkillAttackAdditionalEffect != null)
		{
			num = onlySwordSkillAttackAdditionalEffect.getDamage();
		}
		// Checked last, so absolute defense overrides the shield amount: num becomes 1.0 either
		// way.
		if (defenderPlayer.CheckHasAbsoluteDefense())
		{
			num = 1.0;
		}
		// The same num drives the life change, the floating number and the log entry; the last two
		// truncate it to int.
		defenderPlayer.ChangeLife(num);
		defenderPlayer.gameObject.AddComponent<BattleScoreValue>().ShowScoreValue((int)num, defenderPlayer.gameObject, UnityEngine.Color.white);
		BattleLogUtil.AddLog(5, true, defenderPlayer.battlePropertyObject.name, ((int)num).ToString());
		// Death path: the colour is reset and base.ExecuteForTurn is not called.
		if (defenderPlayer.battlePropertyObject.currentOfHp <= 0)
		{
			defenderPlayer.SetDeadAnimation();
			defenderPlayer.SetNormalColor(defenderPlayer.normalColor);
			defenderPlayer.Dead();
			defenderPlayer.GoUpToHeaven();
		}
		else
		{
			// StateEventHandler removes this subscription when HurtComplete fires.
			defenderPlayer.skeletonAnimation.state.Event += new Spine.AnimationState.EventDelegate(StateEventHandler);
			defenderPlayer.SetHurtAnimation();
			// Looks up the effect's master category by id to get the visual resource name.
			Game.MasterEntities.MAttachedEffectCategory mAttachedEffectCategory = Game.GlobalData.MasterData.attachedEffectCategoryHb[battleMAttachedEffectDetail.m_attached_effect_category_id] as Game.MasterEntities.MAttachedEffectCategory;
			// Spawned at the defender's original position, offset by 1999 along z, under the
			// Battle/Effect object.
			EffectManager.Instance.InstantiateEffect(mAttachedEffectCategory.effect_resource_name, new UnityEngine.Vector3(defenderPlayer.originalPosition.x, defenderPlayer.originalPosition.y, defenderPlayer.originalPosition.z - 1999f), UnityEngine.Vector3.one, GameObject.Find("Battle/Effect").transform, null);
			base.ExecuteForTurn();
		}
	}

	public override void RemoveAdditionalEffect(bool flag)
	{
		// The colour goes back to normalColor before the base removal runs.
		defenderPlayer.SetNormalColor(defenderPlayer.normalColor);
		base.RemoveAdditionalEffect(flag);
	}
}
