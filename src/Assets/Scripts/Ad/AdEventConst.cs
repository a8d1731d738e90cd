/*
 * Maps each ad event type to the placement string used for it, and every type listed here maps to
 * "default". Lookups go through PlacementForType.
 */
using System.Collections.Generic;

public static class AdEventConst {
	public static readonly Dictionary<AdEventType, string> placementData;

	static AdEventConst() {
		placementData = new Dictionary<AdEventType, string>();
		placementData.Add(AdEventType.Default, "default");
		placementData.Add(AdEventType.StartBigger, "default");
		placementData.Add(AdEventType.DailyTime, "default");
		placementData.Add(AdEventType.DailyDouble, "default");
		placementData.Add(AdEventType.EndDouble, "default");
		placementData.Add(AdEventType.MissionDouble, "default");
		placementData.Add(AdEventType.EndContinue, "default");
	}
	
	public static string PlacementForType(AdEventType adEvent) {
		// This is an indexer lookup, so a type that the static constructor did not add throws
		// KeyNotFoundException.
		return placementData[adEvent];
	}
}
