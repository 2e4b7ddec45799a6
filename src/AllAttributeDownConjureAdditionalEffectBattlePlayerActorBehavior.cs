/// <summary>
/// A conjure skill behavior that only clears isAttack after the base setup.
/// </summary>
public class AllAttributeDownConjureAdditionalEffectBattlePlayerActorBehavior : UnitSkillConjureBattlePlayerActorBehavior
{
	protected override void SetActorBehaviorProperty()
	{
		base.SetActorBehaviorProperty();
		this.isAttack = false;
	}
}
