/// <summary>
/// Group of an additional effect. Two effects of one group on a player conflict, and the
/// calculators sum the effects of the group they ask for.
/// </summary>
public enum ConflictRelationType
{
	Default,
	STR,
	VIT,
	INT,
	MEN,
	ALLATTRIBUTE,
	Element,
	FIREATTACK,
	WATERATTACK,
	WINDATTACK,
	FIREDENFENSE,
	WATERDENFENSE,
	WINDDENFENSE,
	PoisonParalyChaosSilence,
	EFFECTREDUCE,
	DAMAGE,
	DAMAGEREDUCTION,
	CRITICALUP,
	Healing,
	DIEIMMEDIATELY,
	ONLYSWORDSKILLATTACK,
	SKILLPOINTUP,
	SWORDPOINTUP,
	UNITPOINTUP,
	SWORDSKILLPOINTUP,
	SWORDSKILLPOINTDOWN,
	UNITSKILLPOINTDOWN,
	SWORDSKILLPOWER
}
