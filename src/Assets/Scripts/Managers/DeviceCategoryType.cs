/// <summary>
/// Three device tiers in ascending order, with LowEnd as the default value.
/// </summary>
public enum DeviceCategoryType
{
	LowEnd,
	MidRange,
	HighEnd
}
