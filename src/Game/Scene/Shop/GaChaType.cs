/*
 * String constants naming gacha types, which GachaPage.PaymentSuccess compares against each
 * entity's type.
 */
namespace Game.Scene.Shop {
	public class GaChaType {
		public const string FRIEDN_POINT = "friend_point";
		public const string COIN = "coin";
	public const string TICKET = "ticket";
	}

}
