// Stands in for the engine's analytics service (UnityEngine.Analytics): a plain stand-in that prints each event, not the real service.
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine.Analytics
{
	public static class Analytics
	{
		public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			List<string> values = new List<string>();
			if (eventData != null)
				foreach (KeyValuePair<string, object> pair in eventData)
					values.Add(pair.Key + "=" + System.Convert.ToString(pair.Value, CultureInfo.InvariantCulture));
			EngineHost.Print("analytics event: " + customEventName + " {" + string.Join(", ", values) + "}");
		}

		public static void Transaction(string productId, decimal amount, string currency, string receiptPurchaseData, string signature)
		{
			EngineHost.Print("analytics transaction: " + productId + " " + amount.ToString(CultureInfo.InvariantCulture) + " " + currency);
		}
	}
}
