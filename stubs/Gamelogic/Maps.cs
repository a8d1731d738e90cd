// Replacement for the Gamelogic Grids asset: maps between hex points and world space.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Gamelogic.Grids
{
    public enum MapPlane
    {
        XY,
        XZ
    }

    public enum MapAlignment
    {
        TopLeft,
        TopCenter,
        TopRight,
        MiddleLeft,
        MiddleCenter,
        MiddleRight,
        BottomLeft,
        BottomCenter,
        BottomRight,
        None
    }

    public interface IMap<TPoint>
    {
        Vector2 this[TPoint point] { get; }
        TPoint this[Vector2 worldPoint] { get; }
    }

    public interface IMap3D<TPoint>
    {
        Vector3 this[TPoint point] { get; }
        TPoint this[Vector3 worldPoint] { get; }
    }

    /// <summary>Pointy-top hexes of the given cell width and height; rows are 3/4 of a cell apart.</summary>
    public class PointyHexMap : IMap<PointyHexPoint>
    {
        protected readonly Vector2 cellDimensions;

        public PointyHexMap(Vector2 cellDimensions)
        {
            this.cellDimensions = cellDimensions;
        }

        protected virtual float RowHeight
        {
            get { return cellDimensions.y * 0.75f; }
        }

        public Vector2 this[PointyHexPoint point]
        {
            get { return new Vector2((point.X + point.Y * 0.5f) * cellDimensions.x, point.Y * RowHeight); }
        }

        /// <summary>The nearest cell, by cube rounding.</summary>
        public virtual PointyHexPoint this[Vector2 worldPoint]
        {
            get
            {
                var fy = worldPoint.y / RowHeight;
                var fx = worldPoint.x / cellDimensions.x - fy * 0.5f;
                var fz = -fx - fy;
                var x = Round(fx);
                var y = Round(fy);
                var z = Round(fz);
                var dx = Math.Abs(x - fx);
                var dy = Math.Abs(y - fy);
                var dz = Math.Abs(z - fz);

                if (dx > dy && dx > dz)
                {
                    x = -y - z;
                }
                else if (dy > dz)
                {
                    y = -x - z;
                }

                return new PointyHexPoint(x, y);
            }
        }

        public WindowedMap<PointyHexPoint> WithWindow(Rect window)
        {
            return new WindowedMap<PointyHexPoint>(this, window, cellDimensions);
        }

        protected static int Round(float value)
        {
            return (int) Math.Floor(value + 0.5f);
        }
    }

    /// <summary>Hex points laid out as rectangular bricks: full-height rows, each shifted half a brick.</summary>
    public class PointyBrickMap : PointyHexMap
    {
        public PointyBrickMap(Vector2 cellDimensions) : base(cellDimensions)
        {
        }

        protected override float RowHeight
        {
            get { return cellDimensions.y; }
        }

        public override PointyHexPoint this[Vector2 worldPoint]
        {
            get
            {
                var y = Round(worldPoint.y / RowHeight);
                return new PointyHexPoint(Round(worldPoint.x / cellDimensions.x - y * 0.5f), y);
            }
        }
    }

    public class WindowedMap<TPoint> : IMap<TPoint>
    {
        private readonly IMap<TPoint> map;
        private readonly Rect window;
        private readonly Vector2 cellDimensions;

        public WindowedMap(IMap<TPoint> map, Rect window, Vector2 cellDimensions)
        {
            this.map = map;
            this.window = window;
            this.cellDimensions = cellDimensions;
        }

        public Vector2 this[TPoint point]
        {
            get { return map[point]; }
        }

        public TPoint this[Vector2 worldPoint]
        {
            get { return map[worldPoint]; }
        }

        public IMap<TPoint> AlignTopLeft(IEnumerable<TPoint> grid)
        {
            return Align(grid, 0f, 1f);
        }

        public IMap<TPoint> AlignTopCenter(IEnumerable<TPoint> grid)
        {
            return Align(grid, 0.5f, 1f);
        }

        public IMap<TPoint> AlignTopRight(IEnumerable<TPoint> grid)
        {
            return Align(grid, 1f, 1f);
        }

        public IMap<TPoint> AlignMiddleLeft(IEnumerable<TPoint> grid)
        {
            return Align(grid, 0f, 0.5f);
        }

        public IMap<TPoint> AlignMiddleCenter(IEnumerable<TPoint> grid)
        {
            return Align(grid, 0.5f, 0.5f);
        }

        public IMap<TPoint> AlignMiddleRight(IEnumerable<TPoint> grid)
        {
            return Align(grid, 1f, 0.5f);
        }

        public IMap<TPoint> AlignBottomLeft(IEnumerable<TPoint> grid)
        {
            return Align(grid, 0f, 0f);
        }

        public IMap<TPoint> AlignBottomCenter(IEnumerable<TPoint> grid)
        {
            return Align(grid, 0.5f, 0f);
        }

        public IMap<TPoint> AlignBottomRight(IEnumerable<TPoint> grid)
        {
            return Align(grid, 1f, 0f);
        }

        /// <summary>Moves the grid so that the point (ax, ay) of its bounds (0 left/bottom, 1 right/top) meets that of the window.</summary>
        private IMap<TPoint> Align(IEnumerable<TPoint> grid, float ax, float ay)
        {
            float xMin = float.MaxValue, yMin = float.MaxValue, xMax = float.MinValue, yMax = float.MinValue;

            foreach (var point in grid)
            {
                var center = map[point];
                xMin = Math.Min(xMin, center.x - cellDimensions.x / 2);
                xMax = Math.Max(xMax, center.x + cellDimensions.x / 2);
                yMin = Math.Min(yMin, center.y - cellDimensions.y / 2);
                yMax = Math.Max(yMax, center.y + cellDimensions.y / 2);
            }

            var offset = new Vector2(
                window.xMin + window.width * ax - (xMin + (xMax - xMin) * ax),
                window.yMin + window.height * ay - (yMin + (yMax - yMin) * ay));

            return new TransformedMap<TPoint>(this, new Vector2(1f, 1f), offset);
        }
    }

    internal class TransformedMap<TPoint> : IMap<TPoint>
    {
        private readonly IMap<TPoint> map;
        private readonly Vector2 scale;
        private readonly Vector2 offset;

        public TransformedMap(IMap<TPoint> map, Vector2 scale, Vector2 offset)
        {
            this.map = map;
            this.scale = scale;
            this.offset = offset;
        }

        public Vector2 this[TPoint point]
        {
            get
            {
                var world = map[point];
                return new Vector2(world.x * scale.x + offset.x, world.y * scale.y + offset.y);
            }
        }

        public TPoint this[Vector2 worldPoint]
        {
            get { return map[new Vector2((worldPoint.x - offset.x) / scale.x, (worldPoint.y - offset.y) / scale.y)]; }
        }
    }

    internal class Map3D<TPoint> : IMap3D<TPoint>
    {
        private readonly IMap<TPoint> map;
        private readonly MapPlane plane;

        public Map3D(IMap<TPoint> map, MapPlane plane)
        {
            this.map = map;
            this.plane = plane;
        }

        public Vector3 this[TPoint point]
        {
            get
            {
                var world = map[point];
                return plane == MapPlane.XY ? new Vector3(world.x, world.y, 0f) : new Vector3(world.x, 0f, world.y);
            }
        }

        public TPoint this[Vector3 worldPoint]
        {
            get { return map[new Vector2(worldPoint.x, plane == MapPlane.XY ? worldPoint.y : worldPoint.z)]; }
        }
    }

    public static class MapExtensions
    {
        public static IMap<TPoint> Scale<TPoint>(this IMap<TPoint> map, Vector2 factor)
        {
            return new TransformedMap<TPoint>(map, factor, new Vector2(0f, 0f));
        }

        public static IMap3D<TPoint> To3DXY<TPoint>(this IMap<TPoint> map)
        {
            return new Map3D<TPoint>(map, MapPlane.XY);
        }

        public static IMap3D<TPoint> To3DXZ<TPoint>(this IMap<TPoint> map)
        {
            return new Map3D<TPoint>(map, MapPlane.XZ);
        }
    }
}
