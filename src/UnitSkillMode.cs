/// <summary>
/// Super is 0, so the default value of this type is Super, not Normal.
/// </summary>
public enum UnitSkillMode
{
	Super,
	Special,
	Normal
}
