namespace Game.Scene
{
	/// <summary>
	/// Which skills a battle button can use now; Default shows no skill icon.
	/// </summary>
	public enum BattleEnabledSkillType
	{
		Default,
		SwordSkill,
		UnitSkill,
		BothSkills
	}
}
