/*
 * Holds a pill's duration and its speed and score multipliers. Respawn asks the pool controller to
 * move the pill, so pillPoolController must be assigned before it is called.
 */
using UnityEngine;

public class Pill : MonoBehaviour {
	public float duration = 10f;
	public float speedMultiplier = 1f;
	public float scoreMultiplier = 1f;

	public PillPoolController pillPoolController { get; set; }

	public void Respawn() {
		pillPoolController.Place(this);
	}
}
