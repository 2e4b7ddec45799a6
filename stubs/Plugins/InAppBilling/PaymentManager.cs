// Stand-in for the in-app billing plugin (the store bridge PaymentManager): sells the coin packs of its catalogue at their prices, and a purchase stays unpaid unless a test's own call pays it.
using System.Collections.Generic;
using Game.Events;

/// <summary>
/// The store as the payment code reaches it. Answers come back as EngineEvents, as the native
/// plugin sends them: "GetProductInfoSuccess" with the products found, "PurchaseSuccess" with a
/// paid purchase. StartPay only opens the purchase; nothing here pays it.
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
	readonly List<PaymentModel> opened = new List<PaymentModel>();
	readonly List<PaymentModel> paid = new List<PaymentModel>();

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
	/// Opens a purchase of a product the store sells; it waits, unpaid, for a payment.
	/// </summary>
	public void StartPay(string productID, int quantity)
	{
		PaymentModel model;
		if (catalogue.TryGetValue(productID, out model) && !opened.Contains(model)) {
			opened.Add(model);
		}
	}

	/// <summary>
	/// Reports again each paid purchase not yet consumed (of this product, or of any with null).
	/// </summary>
	public void ReCheckComPayment(string productID)
	{
		foreach (PaymentModel model in paid.ToArray()) {
			if (productID == null || model.productID == productID) {
				EngineEventManager.GetInstance().DispatchEvent(new EngineEvent("PurchaseSuccess", model));
			}
		}
	}

	/// <summary>
	/// The server has credited the purchase: it is done with.
	/// </summary>
	public void ConsumePaymentAfterServer(PaymentModel model)
	{
		paid.Remove(model);
	}

	/// <summary>
	/// For a test's own call only: pays the open purchase of the product, which the store then
	/// reports. False when no purchase of it is open.
	/// </summary>
	public bool SetPaid(string productID)
	{
		PaymentModel model = opened.Find(m => m.productID == productID);
		if (model == null) {
			return false;
		}
		opened.Remove(model);
		paid.Add(model);
		EngineEventManager.GetInstance().DispatchEvent(new EngineEvent("PurchaseSuccess", model));
		return true;
	}
}
