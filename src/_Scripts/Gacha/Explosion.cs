/*
 * Grows a 2D trigger circle after Explode is called and pushes rigidbodies it touches away from
 * its centre, on the vertical axis only. Explode sets the exploded flag either at once or after
 * explosion_delay through a coroutine. FixedUpdate then widens the collider by explosion_rate *
 * explosion_speed each physics step until explosion_max_size, and Reset returns it to an idle zero
 * radius.
 */
using UnityEngine;
using System.Collections;

public class Explosion : MonoBehaviour {

	//--------------
	// VARIABLES
	//--------------
	public float explosion_rate;
	public float explosion_max_size;
	public float explosion_force;
	public float explosion_speed;
	public float explosion_delay;

	float current_radius;
	bool exploded;

	CircleCollider2D explosionCollider;

	//--------------
	// MONOBEHAVIOUR
	//--------------
	void Awake () {
		explosionCollider = GetComponent<CircleCollider2D>();
	}

	// Use this for initialization
	void Start () {
		Reset();
	}

	void Reset () {
		exploded = false;
		current_radius = 0.0f;
		explosionCollider.radius = 0.0f;
	}

	//--------------
	// FUNCTIONALITY
	//--------------
	void FixedUpdate () {
		if (exploded) {

			if (current_radius < explosion_max_size) {
				// Example: rate 0.5 and speed 2 add 1 per step, so with a max size of 3 the radius
				// is 1, 2, 3, and the fourth step resets it to 0.
				current_radius += explosion_rate * explosion_speed;
			} else {
				Reset();
			}

			explosionCollider.radius = current_radius;
		}
	}

	void OnTriggerEnter2D (Collider2D col) {

		if (exploded) {
			Rigidbody2D rb = col.gameObject.GetComponent<Rigidbody2D>();
			if (rb != null) {
				Vector2 colliderPosition = col.gameObject.transform.position;
				Vector2 explosionPosition = this.gameObject.transform.position;
				Vector2 direction = (colliderPosition - explosionPosition).normalized;
				Vector2 forceToAdd = (direction * explosion_force);
				// Zeroing x keeps only the vertical part of the push, so the impulse is smaller
				// than explosion_force unless the target is straight above or below.
				forceToAdd.x = 0;
				rb.AddForceAtPosition(forceToAdd, colliderPosition, ForceMode2D.Impulse);
			}
		}
	}


	// ------------
	// API METHODS
	// ------------

	public IEnumerator ExplodeDelay () {
		yield return new WaitForSeconds(explosion_delay);
		exploded = true;
	}

	public void Explode() {
		// A delay of zero or less sets the flag at once without starting a coroutine.
		if (explosion_delay > 0.0f) {
			StartCoroutine(ExplodeDelay());
		} else {
			exploded = true;
		}
	}
}
