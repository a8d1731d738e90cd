// Replacement for the Gamelogic Grids asset: grid builder base and its settings types.
using System;
using Gamelogic.Extensions;
using UnityEngine;

namespace Gamelogic.Grids
{
    public enum UpdateType
    {
        InEditorOnceOnUpdatePresentationPress
    }

    public static class PointyHexTileGridBuilder
    {
        public enum Shape
        {
            Rectangle,
            Parallelogram,
            FatRectangle,
            ThinRectangle,
            Hexagon,
            UpTriangle,
            DownTriangle,
            Diamond,
            Single
        }

        public enum MapType
        {
            Hex,
            Brick,
            Custom
        }
    }

    public struct VectorPoint
    {
        public VectorPoint(int x, int y)
        {
            X = x;
            Y = y;
        }

        public int X { get; }
        public int Y { get; }
    }

    [Serializable]
    public class InspectableVectorPoint
    {
        public int x;
        public int y;

        public VectorPoint GetVectorPoint()
        {
            return new VectorPoint(x, y);
        }
    }

    [Serializable]
    public class ColorFunction
    {
        public int x0;
        public int x1;
        public int y1;
    }

    public static class Utils
    {
        public static Color[] DefaultColors
        {
            get
            {
                return new[]
                {
                    new Color(0.9f, 0.3f, 0.3f), new Color(0.3f, 0.8f, 0.4f), new Color(0.3f, 0.5f, 0.9f),
                    new Color(0.95f, 0.85f, 0.3f), new Color(0.7f, 0.4f, 0.9f), new Color(1f, 1f, 1f)
                };
            }
        }
    }

    public interface ITileGrid<TPoint>
    {
        TileCell GetActiveCell(TPoint point);
    }

    public abstract class CustomGridBuilder : GLMonoBehaviour
    {
        public abstract IGrid<TCell, TPoint> MakeGrid<TCell, TPoint>() where TPoint : IGridPoint<TPoint>;
    }

    /// <summary>Base of the builders: holds the map from grid points to the builder's local space.</summary>
    public abstract class GridBuilder<TPoint> : GLMonoBehaviour where TPoint : IGridPoint<TPoint>
    {
        [SerializeField]
        protected UpdateType updateType;

        protected IMap3D<TPoint> map;

        /// <summary>The window the grid is aligned in: the builder's origin.</summary>
        protected Rect CenterRect
        {
            get { return new Rect(0f, 0f, 0f, 0f); }
        }

        public TPoint MousePosition
        {
            get { return map[transform.InverseTransformPoint(Camera.main.ScreenToWorldPoint(Input.mousePosition))]; }
        }

        protected WindowedMap<TPoint> GetCustomMap()
        {
            // This stub logs an error and gives null, so a Custom map type gets no map, unlike the
            // Gamelogic builder.
            Debug.LogError("Custom maps are not supported", this);
            return null;
        }
    }
}
