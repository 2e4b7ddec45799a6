/// <summary>
/// Bad state that stops or limits a battle player's actions; None (0) is no such state.
/// </summary>
public enum AdditionalEffectType
{
	None = 0,
	Paralysis,
	Chaos,
	Silence
}
