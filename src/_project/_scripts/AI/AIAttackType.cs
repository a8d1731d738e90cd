/// <summary>
/// Four AI attack kinds, with Aggressive first as the default value.
/// </summary>
public enum AIAttackType
{
    Aggressive,
    Normal,
    Timid,
    Build
}
