/*
 * Static wrappers that send custom events through Unity's experimental AnalyticsEvent API. The
 * generic overload copies the parameters into a new dictionary, boxing each value to object. A
 * verified purchase is logged with the product's id and its localized price string.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Analytics.Experimental;
using UnityEngine.Purchasing;

public class AnalyticsManager : Singleton<AnalyticsManager>
{
	protected AnalyticsManager ()
	{

	}

	public static void LogEvent(string eventName)
	{
		AnalyticsEvent.Custom (eventName);
	}

	public static void LogEvent<T>(string eventName, Dictionary<string, T> parameters)
	{
		AnalyticsEvent.Custom (eventName, parameters.ToDictionary (p => p.Key, p => (object)p.Value));
	}

	public static void LogVerifiedPurchaseEvent(Product product)
	{
		LogEvent ("VerifiedPurchase", new Dictionary<string, string> {
			{ "ProductId", product.definition.id },
			{ "Price", product.metadata.localizedPriceString }
		});
	}
}
