using UnityEngine;

/// <summary>
/// A search node exposes only its 2D coordinate, which is read-only.
/// </summary>
public interface ISearchNode
{
    Vector2 coordinate { get; }
}
