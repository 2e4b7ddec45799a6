/*
 * A non-attack conjure skill that always targets several units. On each receiver it calls
 * ChangeLife with the negated heal_rate share of total HP, then removes harmful effects by the
 * skill's removal ids. An id of 99 removes all of them, 98 removes all but a DieAdditionalEffect,
 * and any other id removes those with a matching additionalEffectID.
 */
using System.Collections.Generic;
using System.Linq;

public class StateRecoverForFriendUnitSkillConjureBattlePlayerActorBehavior : UnitSkillConjureBattlePlayerActorBehavior
{
	private List<int> removeID;

	private bool isRemove;

	protected override void SetActorBehaviorProperty()
	{
		base.SetActorBehaviorProperty();
		this.isMultiple = true;
		this.isAttack = false;
		this.removeID = this.battleUnitSkill.GetRemovalAttachedEffectCategoryId();
	}

	protected override void AddUnitSkillEffect(BattlePlayer actorSender, BattlePlayer actorReceiver)
	{
		if (this.battleUnitSkill.heal_rate > 0.0)
		{
			double num = -this.battleUnitSkill.heal_rate * (double)actorReceiver.battlePropertyObject.totalOfHp;
			actorReceiver.ChangeLife(num);
		}
		if (this.removeID != null && this.removeID.Count > 0)
		{
			for (int i = 0; i < this.removeID.Count; i++)
			{
				List<AdditionalHarmfulEffect> list;
				// For 99 and 98 the loop works on the receiver's own list and relies on
				// RemoveAdditionalEffect to shrink it; for other ids it works on a copy and drops
				// the head itself.
				if (this.removeID[i] == 99 || this.removeID[i] == 98)
				{
					this.isRemove = false;
					list = actorReceiver.additionalHarmfulEffectList;
				}
				else
				{
					this.isRemove = true;
					IEnumerable<AdditionalHarmfulEffect> source = 
						from additionalHarmfulEffect in actorReceiver.additionalHarmfulEffectList
						where additionalHarmfulEffect.additionalEffectID == this.removeID[i]
						select additionalHarmfulEffect;
					list = source.ToList<AdditionalHarmfulEffect>();
				}
				DieAdditionalEffect dieAdditionalEffect = null;
				while (list.Count > 0)
				{
					AdditionalHarmfulEffect additionalHarmfulEffect2 = list[0];
					if (this.removeID[i] == 98)
					{
						// A die effect is taken out of the list so the loop can move past it
						// without calling RemoveAdditionalEffect on it.
						if (additionalHarmfulEffect2 is DieAdditionalEffect)
						{
							dieAdditionalEffect = (additionalHarmfulEffect2 as DieAdditionalEffect);
							list.Remove(dieAdditionalEffect);
						}
						else
						{
							list[0].RemoveAdditionalEffect(true);
							if (this.isRemove)
							{
								list.RemoveAt(0);
							}
						}
					}
					else
					{
						list[0].RemoveAdditionalEffect(true);
						if (this.isRemove)
						{
							list.RemoveAt(0);
						}
					}
				}
				// Putting the die effect back after the loop is what lets it survive a 98 clear.
				if (this.removeID[i] == 98 && dieAdditionalEffect != null)
				{
					actorReceiver.additionalHarmfulEffectList.Add(dieAdditionalEffect);
				}
			}
		}
	}
}
