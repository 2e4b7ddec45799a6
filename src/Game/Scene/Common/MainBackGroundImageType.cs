namespace Game.Scene.Common
{
	/// <summary>
	/// Main background image. The values start at 1: BgScript's field starts at 0, meaning no
	/// image yet, so the first request always changes it.
	/// </summary>
	public enum MainBackGroundImageType
	{
		CommonBg = 1,
		CommonBgWithShadow,
		CommonBgWithRotate,
		StartUp,
		QuestItem,
		GachaBg,
		HeroCharacterBg,
		RareBg_3_2_1,
		RareBg_4,
		RareBg_5,
		BossBattleDetail
	}
}
