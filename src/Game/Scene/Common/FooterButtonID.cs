/*
 * Footer buttons, valued from 0 in the order listed, None first.
 */
namespace Game.Scene.Common
{
	public enum FooterButtonID
	{
		None,
		Quest,
		Inventry,
		Shop,
		Unit,
		Friend,
		Gacha,
		Mypage,
		Crusade
	}
}
