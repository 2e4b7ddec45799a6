namespace Game.Scene.Shop
{
	/// <summary>
	/// Gacha type string under the name the confirm popup uses; the value of GaChaType.
	/// </summary>
	public class GachaType
	{
		public const string ticket = GaChaType.TICKET;
	}
}
