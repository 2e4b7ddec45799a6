/// <summary>
/// The base conjure behavior, with isAttack cleared after the inherited setup runs.
/// </summary>
public class AttackDamageReductionAdditionalBattlePlayerActorBehavior : UnitSkillConjureBattlePlayerActorBehavior
{
	protected override void SetActorBehaviorProperty()
	{
		base.SetActorBehaviorProperty();
		this.isAttack = false;
	}
}
