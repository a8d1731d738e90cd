/// <summary>
/// Nine pattern kinds: three builds followed by six numbered patterns.
/// </summary>
public enum PatternType
{
    Build0,
    Build2,
    Build4,
    Pattern1,
    Pattern2,
    Pattern3,
    Pattern4,
    Pattern5,
    Pattern6
}
