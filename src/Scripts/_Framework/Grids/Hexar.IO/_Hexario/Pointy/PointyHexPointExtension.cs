/*
 * Helpers for stepping over pointy hex coordinates: a table of six directions, a generator of the
 * cells around a home point out to a radius, and conversions to and from a skewed Cartesian plane.
 */
using System.Collections.Generic;
using Gamelogic.Grids;
using UnityEngine;

public static class PointyHexPointExtension
{
	public enum PointyHexPointType
	{
		East = 0,
		NorthEast = 1,
		NorthWest = 2,
		West = 3,
		SouthWest = 4,
		SouthEast = 5
	}

	public class PointyHexPointData
	{
		public readonly PointyHexPoint direction;
		public readonly PointyHexPoint lastDirection;
		public readonly PointyHexPoint last2CurrentDirection;

		public PointyHexPointData(PointyHexPoint direction, PointyHexPoint lastDirection)
		{
			this.direction = direction;
			this.lastDirection = lastDirection;
			// Each component is clamped by sign to -1, 0 or 1; a difference of (2, -1), for
			// example, becomes (1, -1).
			last2CurrentDirection = (direction - lastDirection).GetDirection();
		}

		public IEnumerable<PointyHexPoint> Steps(int steps)
		{
			// Yields `steps` points starting from lastDirection * steps, and stops before the far
			// end. Each entry's lastDirection is the previous entry's direction, so that far end
			// is where the next side begins.
			var lastPoint = lastDirection * steps;
			for (var i = 0; i < steps; i++)
			{
				yield return lastPoint;
				lastPoint += last2CurrentDirection;
			}
		}
	}

	public static readonly PointyHexPointData[] Directions =
	{
		new PointyHexPointData(PointyHexPoint.East, PointyHexPoint.SouthEast),
		new PointyHexPointData(PointyHexPoint.NorthEast, PointyHexPoint.East),
		new PointyHexPointData(PointyHexPoint.NorthWest, PointyHexPoint.NorthEast),
		new PointyHexPointData(PointyHexPoint.West, PointyHexPoint.NorthWest),
		new PointyHexPointData(PointyHexPoint.SouthWest, PointyHexPoint.West),
		new PointyHexPointData(PointyHexPoint.SouthEast, PointyHexPoint.SouthWest)
	};

	public static PointyHexPoint GetDirection(this PointyHexPoint point)
	{
		int x = 0, y = 0;

		if (point.X > 0) x = 1;
		else if (point.X < 0) x = -1;

		if (point.Y > 0) y = 1;
		else if (point.Y < 0) y = -1;

		return new PointyHexPoint(x, y);
	}

	public static IEnumerable<PointyHexPoint> GetHomeBase(this PointyHexPoint home, int radius = 1)
	{
		yield return home;

		foreach (var point in home.GetNeighbors())
		{
			yield return point;
		}

		// Home and its neighbors already make up radius 1, so rings start at 2. A radius of 0 or 1
		// still yields both. Each later ring r adds six sides of r points, for example 12 for r =
		// 2.
		var r = 2;

		while (r <= radius)
		{
			foreach (var direction in Directions)
			{
				foreach (var step in direction.Steps(r))
				{
					yield return home + step;
				}
			}

			r++;
		}
	}

	public static Vector2 ToCartesian(this PointyHexPoint point)
	{
		// X gains half a unit per row, so (2, 4) maps to (4, 4).
		var x = point.X + point.Y * 0.5f;
		var y = point.Y * 1f;

		return new Vector2(x, y);
	}

	public static PointyHexPoint ToPointyHexPoint(this Vector2 cartesian)
	{
		// The cast truncates toward zero instead of flooring. So (4, 4) gives back (2, 4), but
		// (-0.2, 0) gives X 0.
		var x = (int) (cartesian.x - cartesian.y * 0.5f);
		var y = (int) (cartesian.y * 1f);

		return new PointyHexPoint(x, y);
	}
}
