/*
 * Drives a player's head collider. It places and enables the head on Initiate, and on Terminate
 * stops its coroutines, zeroes its velocity and disables the collider. Trigger contacts become
 * pill pickups or deaths. A pill sets the speed and score multipliers for its duration and
 * respawns at once. When the pill ends, the multipliers are reset only if the player still holds
 * that same pill.
 */
using UnityEngine;
using System.Collections;

public class HeadController : MonoBehaviour {
	PlayerController playerController;

	public Rigidbody2D rb { get; private set; }
	public CircleCollider2D circleCollider { get; private set; }
	public Collider2D col { get { return circleCollider; } }

	void Awake() {
		playerController = GetComponentInParent<PlayerController>();
		rb = GetComponent<Rigidbody2D>();
		circleCollider = GetComponent<CircleCollider2D>();
	}

	public void Initiate() {
		Initiate(playerController.initialPosition);
	}

	public void Initiate(Vector3 position) {
		transform.position = position;
		col.enabled = true;
	}

	public void Terminate() {
		// Stopping coroutines cancels a pill run before it ends, and this method does not reset
		// the multipliers itself.
		StopAllCoroutines();
		rb.velocity = Vector2.zero;
		col.enabled = false;
	}

	// Just outside the collider, so a ray cast from there misses this head
	public Vector2 OutsideAt(Vector2 direction) {
		// With a radius of 0.5, the point lies 0.55 from the centre.
		return (Vector2)transform.position + direction.normalized * circleCollider.radius * 1.1f;
	}

	void OnTriggerEnter2D(Collider2D other) {
		if (!col.enabled)
			return;

		var pill = other.GetComponent<Pill>();
		if (pill != null) {
			// A pill touched while another is active is ignored and is not respawned.
			if (!playerController.hasPill)
				StartCoroutine(RunPill(pill));
			return;
		}

		switch (other.tag) {
		case "MapEdge":
			playerController.Kill(PlayerStatusType.Dead_EdgeHit);
			break;
		case "Trail":
			var killer = other.GetComponentInParent<PlayerController>();
			// Running into the player's own trail is not a death.
			if (killer != playerController)
				playerController.Kill(killer, PlayerStatusType.Dead_TrailHit);
			break;
		case "Head":
			playerController.Kill(PlayerStatusType.Dead_HeadHit);
			break;
		}
	}

	IEnumerator RunPill(Pill pill) {
		playerController.powerupsAcquired++;
		playerController.speedMultiplier = pill.speedMultiplier;
		playerController.scoreMultiplier = pill.scoreMultiplier;
		playerController.pill = pill;
		if (playerController.isMainPlayer)
			GameManager.Instance.OnPillStart(pill);
		pill.Respawn();

		yield return new WaitForSeconds(pill.duration);

		// If the player's pill changed in the meantime, the current multipliers are left
		// untouched.
		if (playerController.pill != pill)
			yield break;
		playerController.speedMultiplier = 1;
		playerController.scoreMultiplier = 1;
		playerController.pill = null;
		if (playerController.isMainPlayer)
			GameManager.Instance.OnPillEnd(pill);
	}
}
