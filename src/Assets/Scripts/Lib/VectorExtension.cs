/*
 * Extension math on vectors: component-wise division, counter-clockwise rotation by degrees in the
 * XY plane (Vector3 keeps its z), and the signed XY angle in degrees between two vectors.
 */
using UnityEngine;

public static class VectorExtension
{
	public static Vector2 DivideTo(this Vector2 vector, Vector2 divisor)
	{
		return new Vector2(vector.x / divisor.x, vector.y / divisor.y);
	}

	public static Vector2 Rotate(this Vector2 vector, float degrees)
	{
		var radians = degrees * Mathf.Deg2Rad;
		var cos = Mathf.Cos(radians);
		var sin = Mathf.Sin(radians);
		return new Vector2(vector.x * cos - vector.y * sin, vector.x * sin + vector.y * cos);
	}

	public static Vector3 Rotate(this Vector3 vector, float degrees)
	{
		var radians = degrees * Mathf.Deg2Rad;
		var cos = Mathf.Cos(radians);
		var sin = Mathf.Sin(radians);
		return new Vector3(vector.x * cos - vector.y * sin, vector.x * sin + vector.y * cos, vector.z);
	}

	public static float AngleTo(this Vector3 from, Vector3 to)
	{
		// The cross and dot products in XY go into Atan2, which gives a signed angle from -180 to
		// 180; from (1,0) to (0,1) it is atan2(1, 0), or 90.
		return Mathf.Atan2(from.x * to.y - from.y * to.x, from.x * to.x + from.y * to.y) * Mathf.Rad2Deg;
	}
}
