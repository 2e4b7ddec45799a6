/// <summary>
/// unit_skill_type of a unit skill, as UnitSkillController maps it to a behaviour: types
/// below 4 act on the caster's side, 4 and above on the other side.
/// </summary>
public enum UnitSkillType
{
	HpRecover = 1,
	RemoveDebuf = 2,
	AddBuf = 3,
	Attack = 4,
	EnemyAddDebuf = 5,
	EnemyBufRemove = 6,
	AttackAndSingleRecover = 9,
	AttackAndAllRecover = 10
}
