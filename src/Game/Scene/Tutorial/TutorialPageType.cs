namespace Game.Scene.Tutorial
{
	/// <summary>
	/// A screen that may show the tutorial overlay; TutorialController lists the tutorial pages
	/// for each.
	/// </summary>
	public enum TutorialPageType
	{
		BattleActionEnd,
		BattleActionStart,
		BattleFirstRound,
		EquipmentList,
		EquipmentProduce,
		EquipmentProduceConfirm,
		GachaResult,
		GachaTop,
		GachaConfirm,
		InvertoryTop,
		MyPage,
		PageNew,
		SwordSkillComplete,
		UnitSkillComplete,
		UnitTop,
		EquipmentChangeList,
		EquipmentCHangeSelectList,
		EquipmentCHangeConfirm
	}
}
