/*
 * A 2D line held as a·x + b·y = c; from points (0,0) and (2,2) it gets a = 2, b = -2, c = 0. It
 * yields perpendiculars, intersections and distances to points.
 */
using System;
using UnityEngine;

public class Line
{
	readonly double a;
	readonly double b;
	readonly double c;

	Line(double a, double b, double c)
	{
		this.a = a;
		this.b = b;
		this.c = c;
	}

	public Line(Vector2 p0, Vector2 p1)
	{
		a = p1.y - p0.y;
		b = p0.x - p1.x;
		c = a * p0.x + b * p0.y;
	}

	public Line(Ray2D ray)
		: this(ray.origin, ray.origin + ray.direction)
	{
	}

	public Line PerpendicularLine(Vector2 point)
	{
		return new Line(-b, a, -b * point.x + a * point.y);
	}

	public Vector2 Intersection(Line other)
	{
		// Parallel lines give a zero determinant, so both coordinates come out infinite or NaN.
		var determinant = a * other.b - other.a * b;
		return new Vector2(
			(float)((other.b * c - b * other.c) / determinant),
			(float)((a * other.c - other.a * c) / determinant));
	}

	public double DistanceFrom(Vector2 point)
	{
		return Math.Abs(a * point.x + b * point.y - c) / Math.Sqrt(a * a + b * b);
	}
}
