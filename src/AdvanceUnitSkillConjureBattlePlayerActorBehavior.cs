/// <summary>
/// A conjure skill behavior flagged as an attack; its only effect on each receiver is that the
/// sender sends its advance event, in place of the base effect creation.
/// </summary>
public class AdvanceUnitSkillConjureBattlePlayerActorBehavior : UnitSkillConjureBattlePlayerActorBehavior
{
	protected override void SetActorBehaviorProperty()
	{
		base.SetActorBehaviorProperty();
		this.isAttack = true;
	}

	protected override void AddUnitSkillEffect(BattlePlayer actorSender, BattlePlayer actorReceiver)
	{
		actorSender.SendAdvanceEvent();
	}
}
