using UnityEngine;

public class PlayerAIConstants {
	
	// How much HP off of max by ratio until any healing happens
	public static readonly float[] HEAL_HP_MINIMUM = { 0.3f, 0.5f, 0.7f };
	
	public const float HEAL_HPMINIMUM_LOW = 0.3f;
	public const float HEAL_HPMINIMUM_MEDIUM = 0.5f;
	public const float HEAL_HPMINIMUM_HIGH = 0.7f;
	
	/// <summary>
	/// Multipliers on target HP: a lower weight favours element-advantaged targets.
	/// </summary>
	public const float TARGET_HP_WEIGHT_WIN = 1f;
	public const float TARGET_HP_WEIGHT_DRAW = 2f;
	public const float TARGET_HP_WEIGHT_LOOSE = 3f;
}
