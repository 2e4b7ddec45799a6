/// <summary>
/// Conjure skill base: runs the unit skill setup, then clears isMoveable.
/// </summary>
public class UnitSkillConjureBattlePlayerActorBehavior : UnitSkillBattlePlayerActorBehavior
{
	protected override void SetActorBehaviorProperty()
	{
		base.SetActorBehaviorProperty();
		this.isMoveable = false;
	}
}
