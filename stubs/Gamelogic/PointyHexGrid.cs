// Replacement for the Gamelogic Grids asset: grids of cells on hex points, in named shapes.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Gamelogic.Grids
{
    public interface IGrid<TCell, TPoint> : IEnumerable<TPoint>
    {
        TCell this[TPoint point] { get; set; }
        bool Contains(TPoint point);
    }

    public class PointyHexGrid<TCell> : IGrid<TCell, PointyHexPoint>
    {
        private readonly List<PointyHexPoint> points = new List<PointyHexPoint>();
        private readonly Dictionary<PointyHexPoint, TCell> cells = new Dictionary<PointyHexPoint, TCell>();

        /// <summary>Rows yMin..yMax, each holding the points xMin(y)..xMax(y).</summary>
        private PointyHexGrid(int yMin, int yMax, Func<int, int> xMin, Func<int, int> xMax)
        {
            for (var y = yMin; y <= yMax; y++)
            {
                for (var x = xMin(y); x <= xMax(y); x++)
                {
                    var point = new PointyHexPoint(x, y);
                    points.Add(point);
                    cells.Add(point, default(TCell));
                }
            }
        }

        public TCell this[PointyHexPoint point]
        {
            get { return cells[point]; }
            set
            {
                if (!cells.ContainsKey(point))
                {
                    throw new KeyNotFoundException("Point " + point + " is not in the grid");
                }
                cells[point] = value;
            }
        }

        public bool Contains(PointyHexPoint point)
        {
            return cells.ContainsKey(point);
        }

        public IEnumerator<PointyHexPoint> GetEnumerator()
        {
            return points.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>Rows of equal width stacked straight up (odd rows sit half a cell to the right).</summary>
        public static PointyHexGrid<TCell> Rectangle(int width, int height)
        {
            return new PointyHexGrid<TCell>(0, height - 1, y => -(y / 2), y => -(y / 2) + width - 1);
        }

        /// <summary>Like Rectangle, with one more cell in each odd row.</summary>
        public static PointyHexGrid<TCell> FatRectangle(int width, int height)
        {
            return new PointyHexGrid<TCell>(0, height - 1, y => -(y / 2) - y % 2, y => -(y / 2) + width - 1);
        }

        /// <summary>Like Rectangle, with one less cell in each odd row.</summary>
        public static PointyHexGrid<TCell> ThinRectangle(int width, int height)
        {
            return new PointyHexGrid<TCell>(0, height - 1, y => -(y / 2), y => -(y / 2) + width - 1 - y % 2);
        }

        public static PointyHexGrid<TCell> Parallelogram(int width, int height)
        {
            return new PointyHexGrid<TCell>(0, height - 1, y => 0, y => width - 1);
        }

        /// <summary>The points at most size - 1 steps from Zero.</summary>
        public static PointyHexGrid<TCell> Hexagon(int size)
        {
            var n = size - 1;
            return new PointyHexGrid<TCell>(-n, n, y => Math.Max(-n, -n - y), y => Math.Min(n, n - y));
        }

        public static PointyHexGrid<TCell> UpTriangle(int size)
        {
            var n = size - 1;
            return new PointyHexGrid<TCell>(0, n, y => 0, y => n - y);
        }

        public static PointyHexGrid<TCell> DownTriangle(int size)
        {
            var n = size - 1;
            return new PointyHexGrid<TCell>(0, n, y => n - y, y => n);
        }

        /// <summary>A rhombus standing on Zero, its sides running north-east and north-west.</summary>
        public static PointyHexGrid<TCell> Diamond(int size)
        {
            var n = size - 1;
            return new PointyHexGrid<TCell>(0, 2 * n, y => -Math.Min(y, n), y => -Math.Max(0, y - n));
        }

        public static PointyHexGrid<TCell> Single()
        {
            return new PointyHexGrid<TCell>(0, 0, y => 0, y => 0);
        }
    }
}
