/// <summary>
/// Null-tolerant helpers for TileModel: a null model is unoccupied, not an edge, white, and has
/// nothing to clear, so callers skip null checks.
/// </summary>
public static class TileModelExtension
{
    public static bool IsBaseOf(this TileModel model, PlayerController player)
    {
        return model != null && model.IsOccupiedBy(player);
    }

    public static UnityEngine.Color Color(this TileModel model)
    {
        if (model == null)
        {
            return TileModel.emptyColor;
        }
        return model.color;
    }

    public static bool IsEdge(this TileModel model)
    {
        return model != null && model.type == TileType.Edge;
    }

    public static void Clear(this TileModel model)
    {
        if (model != null)
        {
            model.CompleteAnimation();
        }
    }
}
