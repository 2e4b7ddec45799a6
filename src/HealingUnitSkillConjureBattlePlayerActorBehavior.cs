/// <summary>
/// A non-attack conjure skill that heals. For each receiver, GetBattleObject computes a result,
/// shows the HP actually restored as a green number and passes the heal to ChangeLife.
/// AddUnitSkillEffect then adds the base effects and strips harmful effects listed in the skill's
/// attached category ids.
/// </summary>
public class HealingUnitSkillConjureBattlePlayerActorBehavior : UnitSkillConjureBattlePlayerActorBehavior
{
	protected override void SetActorBehaviorProperty()
	{
		base.SetActorBehaviorProperty();
		this.isAttack = false;
	}

	protected override void GetBattleObject(BattlePlayer attackerPlayer, BattlePlayer defenderPlayer, AttackType attackType, int unitSkillType = 0, int index = 0)
	{
		BattleObject battleObject = BattlePlayerGetBattleObjectCalculator.GetBattleObject(attackerPlayer, defenderPlayer, true, attackType, index);
		this.CreateSwordSkillPoint(attackerPlayer, defenderPlayer, battleObject);
		int num = 0;
		// The shown number is capped at the missing HP: with 900 of 1000 HP and a heal of 300 it
		// shows 100, and at full HP nothing is shown.
		if (defenderPlayer.battlePropertyObject.currentOfHp < defenderPlayer.battlePropertyObject.totalOfHp)
		{
			if (defenderPlayer.battlePropertyObject.currentOfHp + (int)battleObject.health <= defenderPlayer.battlePropertyObject.totalOfHp)
			{
				num = (int)battleObject.health;
			}
			else
			{
				num = defenderPlayer.battlePropertyObject.totalOfHp - defenderPlayer.battlePropertyObject.currentOfHp;
			}
		}
		if (num > 0)
		{
			defenderPlayer.gameObject.AddComponent<BattleScoreValue>().ShowScoreValue(num, defenderPlayer.gameObject, new UnityEngine.Color(0.23f, 0.89f, 0.22f, 1f));
		}
		// The full, uncapped heal goes to ChangeLife negated, so the cap applies only to the
		// displayed number here.
		defenderPlayer.ChangeLife((double)(-(double)battleObject.health));
	}

	protected override void AddUnitSkillEffect(BattlePlayer actorSender, BattlePlayer actorReceiver)
	{
		base.AddUnitSkillEffect(actorSender, actorReceiver);
		if (this.battleUnitSkill.m_attached_effect_category_id != null && this.battleUnitSkill.m_attached_effect_category_id.Count > 0)
		{
			for (int i = 0; i < this.battleUnitSkill.m_attached_effect_category_id.Count; i++)
			{
				// An id of 99 clears every harmful effect; the loop ends only if
				// RemoveAdditionalEffect takes the effect out of this list.
				if (this.battleUnitSkill.m_attached_effect_category_id[i] == 99)
				{
					if (actorReceiver.additionalHarmfulEffectList.Count > 0)
					{
						while (actorReceiver.additionalHarmfulEffectList.Count > 0)
						{
							actorReceiver.additionalHarmfulEffectList[0].RemoveAdditionalEffect(true);
						}
					}
				}
				else
				{
					for (int j = 0; j < actorReceiver.additionalHarmfulEffectList.Count; j++)
					{
						if (this.battleUnitSkill.m_attached_effect_category_id[i] == actorReceiver.additionalHarmfulEffectList[j].additionalEffectID)
						{
							actorReceiver.additionalHarmfulEffectList[j].RemoveAdditionalEffect(true);
							// Only the first matching effect is removed per id, and breaking at
							// once avoids walking a list that the removal may have shifted.
							break;
						}
					}
				}
			}
		}
	}
}
