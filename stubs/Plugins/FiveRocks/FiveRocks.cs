// Stand-in for the FiveRocks analytics SDK: there is no analytics service here, so events and purchases are accepted and sent nowhere.
namespace FiveRocksUnity
{
	public static class FiveRocks
	{
		public static void TrackEvent(string category, string name, string parameter1, string parameter2, long value)
		{
		}

		public static void TrackPurchase(string productId, string currencyCode, double price, string campaignId)
		{
		}
	}
}
