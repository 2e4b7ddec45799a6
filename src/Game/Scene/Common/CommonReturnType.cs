namespace Game.Scene.Common
{
	/// <summary>
	/// What made the current view go away: the header's back button or one of the footer tabs.
	/// </summary>
	public enum CommonReturnType
	{
		None,
		HeaderReturn,
		ByHeaderBackButton,
		FooterQuest,
		FooterInventry,
		FooterShop,
		FooterUnit,
		FooterFriend,
		FooterGacha,
		FooterMypage,
		SYNC_COMPLETE
	}
}
