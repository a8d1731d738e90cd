/*
 * Returns a random point inside the minimum–maximum rectangle, always at z 0.
 */
using UnityEngine;

public class SpawnPointController : MonoBehaviour {
	public Vector2 minimum, maximum;

	public Vector3 GetSpawnPoint() {
		return new Vector3(
			UnityEngine.Random.Range(minimum.x, maximum.x),
			UnityEngine.Random.Range(minimum.y, maximum.y),
			0f
		);
	}
}
