// Stand-in for the in-app billing plugin (the store bridge PaymentManager): sells the coin packs of its catalogue at their prices, and every purchase stays unpaid.
using System.Collections.Generic;
using Game.Events;

/// <summary>
/// The store as the payment code reaches it. Answers come back as EngineEvents, as the native
/// plugin sends them: "GetProductInfoSuccess" with the products found, "PurchaseSuccess" with a
/// paid purchase, which never comes: nothing here takes a payment.
/// </summary>
public class PaymentManager
{
	static PaymentManager instance;

	/// <summary>
	/// The store's products found by the last queries, by product id.
	/// </summary>
	public Dictionary<string, PaymentModel> paymentDic = new Dictionary<string, PaymentModel>();
	/// <summary>
	/// The payment code's own cache of the store's prices.
	/// </summary>
	public Dictionary<string, PaymentModel> paymentPriceDic = new Dictionary<string, PaymentModel>();

	/// <summary>
	/// What the store sells: each product id with its price in yen.
	/// </summary>
	static readonly Dictionary<string, int> prices = new Dictionary<string, int> { { "coin_pack_1", 120 }, { "coin_pack_2", 600 } };

	readonly Dictionary<string, PaymentModel> catalogue = new Dictionary<string, PaymentModel>();

	public static PaymentManager Instance()
	{
		if (instance == null) {
			instance = new PaymentManager();
			foreach (KeyValuePair<string, int> price in prices) {
				PaymentModel model = new PaymentModel();
				model.productID = price.Key;
				model.title = price.Key;
				model.currency = "JPY";
				model.price = price.Value;
				model.formatePrice = "¥" + price.Value.ToString("N0");
				instance.catalogue[price.Key] = model;
			}
		}
		return instance;
	}

	/// <summary>
	/// Looks the ids up (null entries are skipped) and answers with the products the store sells.
	/// </summary>
	public void QueryProductInfo(string[] productIDs)
	{
		List<PaymentModel> found = new List<PaymentModel>();
		foreach (string productID in productIDs) {
			PaymentModel model;
			if (productID != null && catalogue.TryGetValue(productID, out model)) {
				found.Add(model);
				paymentDic[productID] = model;
			}
		}
		EngineEventManager.GetInstance().DispatchEvent(new EngineEvent("GetProductInfoSuccess", found));
	}

	/// <summary>
	/// Opens a purchase; no payment is taken here, so it stays unpaid and the store reports nothing.
	/// </summary>
	public void StartPay(string productID, int quantity)
	{
	}

	/// <summary>
	/// Reports again each paid purchase not yet consumed: there is none, as nothing is paid here.
	/// </summary>
	public void ReCheckComPayment(string productID)
	{
	}

	/// <summary>
	/// The server has credited the purchase: none is kept here to drop, as none is paid.
	/// </summary>
	public void ConsumePaymentAfterServer(PaymentModel model)
	{
	}
}
