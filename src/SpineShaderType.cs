/// <summary>
/// Dual is 0 and therefore the default; None is last at 3.
/// </summary>
public enum SpineShaderType
{
	Dual,
	ColorEdit,
	Zanzou,
	None
}
