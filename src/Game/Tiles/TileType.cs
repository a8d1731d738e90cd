/// <summary>
/// Three tile kinds, Normal, Edge and EnemyTrail, with the values 0 to 2.
/// </summary>
public enum TileType
{
    Normal,
    Edge,
    EnemyTrail
}
