/*
 * Casts a 2D ray and returns null on a miss, or a bundle of the ray, the hit and its distance on a
 * hit; the debug ray is drawn red first and drawn again in green on a hit.
 */
using UnityEngine;

public static class Ray2DExtension
{
	public static Raycast2DResult Raycast(this Ray2D ray, float castDistance, int castLayerMask)
	{
		var hit = Physics2D.Raycast (ray.origin, ray.direction, castDistance, castLayerMask);
		CustomDebug.DrawRay (ray.origin, ray.direction * castDistance, Color.red);

		if (hit.collider == null)
		{
			return null;
		}

		CustomDebug.DrawRay (ray.origin, ray.direction * castDistance, Color.green);
		// Measured from the ray origin to the contact point instead of being read from the hit.
		float hitDistance = Vector2.Distance (hit.point, ray.origin);

		return new Raycast2DResult (ray, hit, hitDistance);
	}
}

public class Raycast2DResult
{
	public readonly Ray2D ray;
	public readonly RaycastHit2D hit;
	public readonly float hitDistance;

	public Raycast2DResult(Ray2D ray, RaycastHit2D hit, float hitDistance)
	{
		this.ray = ray;
		this.hit = hit;
		this.hitDistance = hitDistance;
	}
}
