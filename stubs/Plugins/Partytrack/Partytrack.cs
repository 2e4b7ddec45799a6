// Stand-in for the Partytrack ad-tracking SDK: there is no tracking service here, so payments reported are sent nowhere.
public static class Partytrack
{
	public static void sendPayment(string itemName, int itemNum, string currency, double price)
	{
	}
}
