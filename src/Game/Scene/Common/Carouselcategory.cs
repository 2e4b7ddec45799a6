namespace Game.Scene.Common
{
	/// <summary>
	/// Screen whose ticker text the header shows; the value is the view_category_id of the
	/// header marquee master data. ByDefault (0) hides the ticker.
	/// </summary>
	public enum Carouselcategory
	{
		ByDefault = 0,
		Mypage = 1,
		Quset = 2,
		Inventory = 3,
		Shop = 4,
		Party = 5,
		Friend = 6,
		Scourt = 7,
		Setting = 8,
		Equiptment = 9
	}
}
