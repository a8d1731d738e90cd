// Replacement for the Gamelogic Grids asset: hex points.
using System;
using System.Collections.Generic;

namespace Gamelogic.Grids
{
    public interface IGridPoint<TPoint>
    {
        int SpliceCount { get; }
        int SpliceIndex { get; }
    }

    /// <summary>Axial coordinates of a pointy-top hex: X runs east, Y runs north-east.</summary>
    public struct PointyHexPoint : IGridPoint<PointyHexPoint>, IEquatable<PointyHexPoint>
    {
        public static readonly PointyHexPoint Zero = new PointyHexPoint(0, 0);
        public static readonly PointyHexPoint East = new PointyHexPoint(1, 0);
        public static readonly PointyHexPoint NorthEast = new PointyHexPoint(0, 1);
        public static readonly PointyHexPoint NorthWest = new PointyHexPoint(-1, 1);
        public static readonly PointyHexPoint West = new PointyHexPoint(-1, 0);
        public static readonly PointyHexPoint SouthWest = new PointyHexPoint(0, -1);
        public static readonly PointyHexPoint SouthEast = new PointyHexPoint(1, -1);

        private static readonly PointyHexPoint[] directions = { East, NorthEast, NorthWest, West, SouthWest, SouthEast };

        public PointyHexPoint(int x, int y)
        {
            X = x;
            Y = y;
        }

        public int X { get; }
        public int Y { get; }

        public int SpliceCount
        {
            get { return 1; }
        }

        public int SpliceIndex
        {
            get { return 0; }
        }

        public IEnumerable<PointyHexPoint> GetNeighbors()
        {
            foreach (var direction in directions)
            {
                yield return this + direction;
            }
        }

        public static PointyHexPoint operator +(PointyHexPoint a, PointyHexPoint b)
        {
            return new PointyHexPoint(a.X + b.X, a.Y + b.Y);
        }

        public static PointyHexPoint operator -(PointyHexPoint a, PointyHexPoint b)
        {
            return new PointyHexPoint(a.X - b.X, a.Y - b.Y);
        }

        public static PointyHexPoint operator *(PointyHexPoint point, int factor)
        {
            return new PointyHexPoint(point.X * factor, point.Y * factor);
        }

        public static bool operator ==(PointyHexPoint a, PointyHexPoint b)
        {
            return a.Equals(b);
        }

        public static bool operator !=(PointyHexPoint a, PointyHexPoint b)
        {
            return !a.Equals(b);
        }

        public bool Equals(PointyHexPoint other)
        {
            return X == other.X && Y == other.Y;
        }

        public override bool Equals(object obj)
        {
            return obj is PointyHexPoint other && Equals(other);
        }

        public override int GetHashCode()
        {
            return unchecked(X * 7919 + Y);
        }

        public override string ToString()
        {
            return "(" + X + ", " + Y + ")";
        }
    }
}
