/// <summary>
/// Attack-order choices with implicit values: RANDOM 0, DAMAGE 1, COMBO 2.
/// </summary>
public enum PlayerAIAttackPriority
{
	RANDOM,
	DAMAGE,
	COMBO
}
