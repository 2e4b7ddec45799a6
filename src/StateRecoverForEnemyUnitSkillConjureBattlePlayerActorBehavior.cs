/*
 * Sets up an attack conjure skill that always targets several units and reads the removal ids from
 * the skill during setup. On each receiver it calls ChangeLife with the negated heal_rate share of
 * total HP, then removes helpful effects by those ids.
 */
using System.Collections.Generic;
using System.Linq;

public class StateRecoverForEnemyUnitSkillConjureBattlePlayerActorBehavior : UnitSkillConjureBattlePlayerActorBehavior
{
	private List<int> removeID;

	private bool isRemove;

	protected override void SetActorBehaviorProperty()
	{
		base.SetActorBehaviorProperty();
		// This overrides the base choice made from effect_range, so this skill always counts as
		// multiple-target.
		this.isMultiple = true;
		this.isAttack = true;
		this.removeID = this.battleUnitSkill.GetRemovalAttachedEffectCategoryId();
	}

	protected override void AddUnitSkillEffect(BattlePlayer actorSender, BattlePlayer actorReceiver)
	{
		if (this.battleUnitSkill.heal_rate > 0.0)
		{
			// With heal_rate 0.2 and 1000 total HP, ChangeLife gets -200.
			double num = -this.battleUnitSkill.heal_rate * (double)actorReceiver.battlePropertyObject.totalOfHp;
			actorReceiver.ChangeLife(num);
		}
		List<AdditionalHelpfulEffect> list = new List<AdditionalHelpfulEffect>();
		if (this.removeID != null && this.removeID.Count > 0)
		{
			for (int i = 0; i < this.removeID.Count; i++)
			{
				// For 99 the working list is the receiver's own list, so isRemove stays false and
				// the loop depends on RemoveAdditionalEffect shrinking that list; other ids work
				// on a filtered copy whose head is dropped by hand on each pass.
				if (this.removeID[i] == 99)
				{
					this.isRemove = false;
					list = actorReceiver.additionalHelpfulEffectList;
				}
				else
				{
					this.isRemove = true;
					IEnumerable<AdditionalHelpfulEffect> source = 
						from additionalHelpfulEffect in actorReceiver.additionalHelpfulEffectList
						where additionalHelpfulEffect.additionalEffectID == this.removeID[i]
						select additionalHelpfulEffect;
					list = source.ToList<AdditionalHelpfulEffect>();
				}
				while (list.Count > 0)
				{
					list[0].RemoveAdditionalEffect(true);
					if (this.isRemove)
					{
						list.RemoveAt(0);
					}
				}
			}
		}
	}
}
