/*
 * An attack conjure skill that, on each receiver, calls ChangeLife with the negated heal_rate
 * share of total HP. It then removes every helpful effect whose category id appears in the fixed
 * removeIdList, matching on the attached effect detail rather than on additionalEffectID.
 */
using System.Collections.Generic;

public class StateRecoverForFriendHelpUnitSkillConjureBattlePlayerActorBehavior : UnitSkillConjureBattlePlayerActorBehavior
{
	private List<int> removeID;

	private int[] removeIdList = new int[]
	{
		101,
		102,
		103,
		104,
		105,
		111,
		112,
		113,
		114,
		121,
		122,
		123,
		131,
		132,
		133,
		141,
		144
	};

	protected override void SetActorBehaviorProperty()
	{
		base.SetActorBehaviorProperty();
		this.isAttack = true;
		this.removeID = this.battleUnitSkill.GetRemovalAttachedEffectCategoryId();
	}

	protected override void AddUnitSkillEffect(BattlePlayer actorSender, BattlePlayer actorReceiver)
	{
		if (this.battleUnitSkill.heal_rate > 0.0)
		{
			// With heal_rate 0.2 and 1000 total HP this passes -200.
			double num = -this.battleUnitSkill.heal_rate * (double)actorReceiver.battlePropertyObject.totalOfHp;
			actorReceiver.ChangeLife(num);
		}
		List<AdditionalHelpfulEffect> additionalHelpfulEffectList = actorReceiver.additionalHelpfulEffectList;
		if (additionalHelpfulEffectList != null && additionalHelpfulEffectList.Count > 0)
		{
			for (int i = 0; i < this.removeIdList.Length; i++)
			{
				if (additionalHelpfulEffectList.Count > 0)
				{
					// Walking backward keeps the unvisited indices valid when a removal takes an
					// entry out of the list.
					for (int j = additionalHelpfulEffectList.Count - 1; j >= 0; j--)
					{
						if (additionalHelpfulEffectList[j].battleMAttachedEffectDetail.m_attached_effect_category_id == this.removeIdList[i])
						{
							additionalHelpfulEffectList[j].RemoveAdditionalEffect(true);
						}
					}
				}
			}
		}
	}
}
