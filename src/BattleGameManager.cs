/// <summary>
/// Battle-wide settings.
/// </summary>
public class BattleGameManager
{
	/// <summary>
	/// Order of an additional effect among those applied in one turn (lower runs first); most
	/// effects take this one.
	/// </summary>
	public const int PRIORITY_ADDITIONALEFFECT_DEFAULT = 3;
}
