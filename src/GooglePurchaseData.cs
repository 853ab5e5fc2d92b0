using System.Collections.Generic;
using MiniJSON;

/// <summary>
/// A Google Play purchase read from a store receipt, whose "Payload" holds the purchase as Google Play describes it ("json").
/// </summary>
public class GooglePurchaseData
{
	public class GooglePurchaseJson
	{
		/// <summary>
		/// "true" while the subscription renews itself, else "false".
		/// </summary>
		public string autoRenewing = "false";
	}

	public GooglePurchaseJson json = new GooglePurchaseJson();

	public GooglePurchaseData(string inReceipt)
	{
		Dictionary<string, object> receipt = Json.Deserialize(inReceipt ?? string.Empty) as Dictionary<string, object>;
		Dictionary<string, object> payload = receipt != null && receipt.ContainsKey("Payload") && receipt["Payload"] != null ? Json.Deserialize(receipt["Payload"].ToString()) as Dictionary<string, object> : null;
		Dictionary<string, object> purchase = payload != null && payload.ContainsKey("json") && payload["json"] != null ? Json.Deserialize(payload["json"].ToString()) as Dictionary<string, object> : null;
		if (purchase != null && purchase.ContainsKey("autoRenewing") && purchase["autoRenewing"] != null)
		{
			json.autoRenewing = purchase["autoRenewing"].ToString().ToLower();
		}
	}
}
