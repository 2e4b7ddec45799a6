/// <summary>
/// boss_type of a monster in the master data; 0 is a plain monster.
/// </summary>
public enum BossType
{
	BossType_BOSS1 = 1
}
