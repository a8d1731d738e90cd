/*
 * Tile state and its look: the tile type, the color to draw, which player holds the tile, and
 * DOTween scale animations. The base class describes an empty white tile with no occupant and no
 * animation. TileModel_Normal adds an occupying player whose color it shows, and one tween it can
 * cut short. TileModel_Edge is always red and has type Edge.
 */
using DG.Tweening;
using UnityEngine;

public abstract class TileModel
{
    public readonly TileType type;

    public TileModel(TileType type = default(TileType))
    {
        this.type = type;
    }

    public static readonly Color emptyColor = Color.white;

    public virtual Color color
    {
        get { return emptyColor; }
    }

    public virtual PlayerController occupiedPlayer
    {
        get { return null; }
    }

    public virtual bool IsOccupiedBy(PlayerController player)
    {
        return false;
    }

    public virtual bool IsOccupied()
    {
        return false;
    }

    public virtual void Animate(Transform transform)
    {
    }

    public virtual void CompleteAnimation()
    {
    }

    /// <summary>
    /// Scales the transform to zero over a random 0.15–0.3 s with OutQuad easing, then runs the
    /// callback, for example to reset the tile.
    /// </summary>
    public static void AnimateDown(Transform transform, TweenCallback onCompleteTweenCallback)
    {
        transform.DOScale(Vector3.zero, Random.Range(0.15f, 0.3f))
            .SetEase(Ease.OutQuad)
            .OnComplete(onCompleteTweenCallback);
    }
}

public class TileModel_Normal : TileModel
{
    public PlayerController playerOccupied;

    /// <summary>
    /// The last pop-in tween, kept so a new one can finish it first.
    /// </summary>
    private Tweener tweener;

    public TileModel_Normal(PlayerController playerOccupied = null) : base(TileType.Normal)
    {
        this.playerOccupied = playerOccupied;
    }

    public override PlayerController occupiedPlayer
    {
        get { return playerOccupied; }
    }

    public override Color color
    {
        get
        {
            if (playerOccupied != null)
            {
                return playerOccupied.playerColor;
            }
            return emptyColor;
        }
    }

    public override bool IsOccupiedBy(PlayerController player)
    {
        // A null player never matches, because an unoccupied tile fails IsOccupied first.
        return IsOccupied() && playerOccupied == player;
    }

    public override bool IsOccupied()
    {
        return playerOccupied != null;
    }

    /// <summary>
    /// Does nothing when GameSettings.isAnimated is off.
    /// </summary>
    public override void Animate(Transform transform)
    {
        if (GameSettings.isAnimated)
        {
            // Finishing the old tween first stops two tweens from fighting over the same scale.
            CompleteAnimation();
            // From() starts the scale at (0.4, 0.4, 1) and tweens back to the current scale, over
            // a random 0.15–0.3 s.
            tweener = transform.DOScale(new Vector3(0.4f, 0.4f, 1f), Random.Range(0.15f, 0.3f))
                .From()
                .SetEase(Ease.OutQuad);
        }
    }

    public override void CompleteAnimation()
    {
        if (tweener != null && !tweener.IsComplete())
        {
            // Complete jumps the tween to its end value rather than leaving the tile part-scaled.
            tweener.Complete();
        }
        tweener = null;
    }
}

public class TileModel_Edge : TileModel
{
    public TileModel_Edge() : base(TileType.Edge)
    {
    }

    public static readonly Color edgeColor = Color.red;

    public override Color color
    {
        get { return edgeColor; }
    }
}
