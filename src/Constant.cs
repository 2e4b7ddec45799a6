/// <summary>
/// Named numbers used in place of literals.
/// </summary>
public class Constant
{
	public const int INT_ZERO = 0;
	public const int INT_ONE = 1;
	public const float FLOAT_ONE = 1f;
}
