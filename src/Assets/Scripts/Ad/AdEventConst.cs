using System.Collections.Generic;

public static class AdEventConst {
	public static readonly Dictionary<AdEventType, string> placementData;

	static AdEventConst() {
		var temp = new Dictionary<AdEventType, string>();
		temp.Add(AdEventType.Default, "default");
		temp.Add(AdEventType.StartBigger, "default");
		temp.Add(AdEventType.DailyTime, "default");
		temp.Add(AdEventType.DailyDouble, "default");
		temp.Add(AdEventType.EndDouble, "default");
		temp.Add(AdEventType.MissionDouble, "default");
		temp.Add(AdEventType.EndContinue, "default");
		placementData = temp;
	}
	
	public static string PlacementForType(AdEventType placement) {
		return placementData[placement];
	}
}
