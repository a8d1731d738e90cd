/// <summary>
/// Two quality levels, where Good has the value 0 and Awesome has 1.
/// </summary>
public enum DeviceQualityType
{
	Good,
	Awesome
}
