/// <summary>
/// Durations of additional effects that are not a plain number of turns.
/// </summary>
public class BattleEffect
{
	public class BattleEffectOverTimeEnum
	{
		/// <summary>
		/// Lasts the whole battle (the turn count equipment effects carry in the master data).
		/// </summary>
		public const int BattleEffectOverTimeIsWholeRound = 99;

		/// <summary>
		/// Marks an effect without a duration of its own; removing all buffs leaves it in place.
		/// </summary>
		public const int BattleEffectOverTimeIsInvalidEffect = -1;
	}
}
