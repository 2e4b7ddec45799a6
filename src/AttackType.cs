/// <summary>
/// nomarl is the default argument; it and NormalAttack both fall to the normal attack
/// calculator.
/// </summary>
public enum AttackType
{
	nomarl,
	NormalAttack,
	SwordSkill,
	UnitSkill
}
