/*
 * Holds battle-wide constants plus two mutable statics, SPEED and battleIsLosed, that any class
 * may change at runtime.
 */
using UnityEngine;

public class BattleState
{
    public static float SPEED = 0.25f;

    public const float EFFECT_LAYER_RATIO = 1999f;
    public const int UNITSKILL_POINT_MAX = 99999;

    public const float FRIEND_RATIO = 0.55f;
    public const float ENEMY_RATIO = 0.368f;

    public const float WHOLE_EFFECT_OFFSETX = 200f;	//单体技由于人物位置不同，在全体技上做偏移

    public const string SWORD_SKILL_SOUND_PREFIX = "SwordSKill_";

    public const string DEFAULT_MOTION_RESOURCE_NAME = "blade01";

    public const float SS_BA_TIMESCALE_SPEED = 2f;

    /// <summary>
    /// Static, so its value carries over between battles until something resets it.
    /// </summary>
    public static bool battleIsLosed = false;

    public const int LAYER_WHEN_CONJURE = 2000;
    public const int LAYER_SCREEN_EFFECT = 4000;
    public const int LAYER_WHEN_CONJURE_OTHERS = 18000;
}
