namespace Game.Scene
{
	/// <summary>
	/// Auto battle mode. The battle header's auto button cycles None, NoSkill, UseSkill.
	/// </summary>
	public enum BattleAutoType
	{
		None,
		NoSkill,
		UseSkill,
		DiscreetAI
	}
}
