/// <summary>
/// IDs of the battle log texts in the battle log master data, as BattleLogUtil.AddLog takes
/// them.
/// </summary>
public class BattleLogType
{
	public const int nomalAttack = 1;
	public const int swordSkill = 9;
	public const int attckCritialHit = 2;
	public const int attackMagnification = 4;
	public const int RECOVERY_SKILL = 6;
	public const int RECV = 6;
	public const int REVIVE = 7;
	public const int ENEMY_ADDED = 11;
	public const int SYSTEM = 13;
}
