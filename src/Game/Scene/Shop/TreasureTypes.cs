namespace Game.Scene.Shop
{
	/// <summary>
	/// What a gacha is paid with, as the gacha entity's type string; the values of GaChaType.
	/// </summary>
	public class TreasureTypes
	{
		public const string FRIEND_POINT = GaChaType.FRIEDN_POINT;
		public const string COIN = GaChaType.COIN;
		public const string TICKET = GaChaType.TICKET;
	}
}
