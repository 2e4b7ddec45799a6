/// <summary>
/// Combo-control modes numbered 0 to 3; NONE, value 0, is the default.
/// </summary>
public enum PlayerAIComboControl
{
	NONE,
	ENDLESS,
	BREAK_BEFORE_ENEMY,
	USE_PERCENTAGE
}
