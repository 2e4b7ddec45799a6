// Stand-in for the in-app billing plugin's product record (PaymentModel): a product as the store describes it, and once bought its receipt.
using System;
using System.Text;

public class PaymentModel
{
	public string productID;
	public string title;
	public string currency;
	public int price;
	/// <summary>
	/// The price as the store shows it, currency included.
	/// </summary>
	public string formatePrice;
	public string Receipt;
	public string signature;
	public string purchaseToken;

	public string GetBase64PurchaseToken()
	{
		return purchaseToken == null ? string.Empty : Convert.ToBase64String(Encoding.UTF8.GetBytes(purchaseToken));
	}
}
