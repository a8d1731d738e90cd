/// <summary>
/// Kinds of rewarded-ad request; AdsManager maps each to a placement and reward.
/// </summary>
public enum AdEventType {
	Default,
	StartBigger,
	DailyTime,
	DailyDouble,
	EndDouble,
	MissionDouble,
	EndContinue
}
