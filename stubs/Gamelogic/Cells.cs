// Replacement for the Gamelogic Grids asset: the cells that show a grid.
using Gamelogic.Extensions;
using UnityEngine;

namespace Gamelogic.Grids
{
    public abstract class TileCell : GLMonoBehaviour
    {
        public abstract Vector2 Dimensions { get; }

        public abstract void SetAngle(float angle);
    }

    /// <summary>A cell drawn by the SpriteRenderer on one of its children.</summary>
    public class SpriteCell : TileCell
    {
        private SpriteRenderer SpriteRenderer
        {
            get { return GetComponentInChildren<SpriteRenderer>(true); }
        }

        public Color Color
        {
            get { return SpriteRenderer.color; }
            set { SpriteRenderer.color = value; }
        }

        public override Vector2 Dimensions
        {
            get { return SpriteRenderer.bounds.size; }
        }

        public override void SetAngle(float angle)
        {
            SpriteRenderer.transform.localEulerAngles = new Vector3(0f, 0f, angle);
        }
    }
}
