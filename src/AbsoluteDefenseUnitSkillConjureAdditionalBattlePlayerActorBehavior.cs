/// <summary>
/// A conjure skill behavior that clears isAttack after the base setup and otherwise leaves skill
/// effect creation to the base class.
/// </summary>
public class AbsoluteDefenseUnitSkillConjureAdditionalBattlePlayerActorBehavior : UnitSkillConjureBattlePlayerActorBehavior
{
	protected override void SetActorBehaviorProperty()
	{
		base.SetActorBehaviorProperty();
		this.isAttack = false;
	}

	protected override void AddUnitSkillEffect(BattlePlayer actorSender, BattlePlayer actorReceiver)
	{
		base.AddUnitSkillEffect(actorSender, actorReceiver);
	}
}
