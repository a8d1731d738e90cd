/*
 * Runs a gacha ball machine. Show starts a coroutine that spawns pooled balls of roulette-chosen
 * types at random spawn points until spawnCount exist. Shake pushes every ball upward with physics
 * turned on. While no spawn is running, FixedUpdate marks the machine claim-ready once no ball is
 * moving, which fires onClaimReadyUpdate and freezes the balls. Claim then takes the lowest ball,
 * moves it to the dispenser, reports it through onClaimedBall and gives the rest a smaller shake.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using PathologicalGames;
using Thinksquirrel.CShake;

public class GachaController : MonoBehaviour {
	#region Properties

	/// <summary>
	/// Key into PoolManager.Pools; every spawn and despawn goes through this pool.
	/// </summary>
	static readonly string kGachaBallPool = "GachaBallPool";
	public SpawnPointController spawnPointController;
	public GameObject ballPool;
	public GachaBall[] ballPrefabs;
    Dictionary<GachaBall.Types, GachaBall> ballData;
	CameraShake camShake;
	public Camera gachaCam;
	public Transform explosionPoint;
	public float explosionForce;
	public float explosionForceClaimPercent;
	public float minRandomPercent;
	public float maxRandomPercent;
	public int spawnCount;
	public float spawnMaxWaitTime;
	public Transform ballDispenser;

	/// <summary>
	/// Re-reads the pool's children on each enumeration, so every Count() or Any() reflects the
	/// current balls.
	/// </summary>
	IEnumerable<GachaBall> balls { get { foreach(var b in ballPool.GetComponentsInChildren<GachaBall>()) yield return b; } }
	bool spawning = false;

	static List<GachaBall.Types> rouletteTypes;

	#endregion // Properties
	void Awake() {
		camShake = gachaCam.GetComponent<CameraShake>();
		InitRouletteTypes();
		InitBallData();
	}

	public void Show() {
		gameObject.SetActive(true);
		_claimReady = false;
		StartCoroutine(SpawnBallsRoutine());
	}

	public void Hide() {
		DespawnBalls();
		// Deactivating the object stops the spawn coroutine before it can clear this flag, so it
		// is cleared here.
		spawning = false;
		gameObject.SetActive(false);
	}

	void InitRouletteTypes() {
		// Static list, rebuilt on every Awake.
		rouletteTypes = GachaBall.gachaBallData.CreateRouletteList(100);
	}

	void InitBallData() {
		// ToDictionary throws if two prefabs share a type, and SpawnGachaBall throws if the
		// roulette yields a type with no prefab.
		ballData = ballPrefabs.ToDictionary(k => k.type, v => v);
	}

	IEnumerator SpawnBallsRoutine() {
		if(! spawning) {
			spawning = true;
			while(balls.Count() < spawnCount) {
				SpawnGachaBall();
				// Waits a random 0 to spawnMaxWaitTime seconds between spawns so balls drop in
				// staggered.
				yield return new WaitForSeconds(UnityEngine.Random.Range(0f, spawnMaxWaitTime));
			}
			// Removes random balls when more than spawnCount already exist, for example after Show
			// is called twice without Hide.
			while(balls.Count() > spawnCount) {
				DespawnBall(balls.RandomOne());
			}
			spawning = false;
		}
	}

	void DespawnBall(GachaBall ball) {
		PoolManager.Pools[kGachaBallPool].Despawn(ball.transform);
	}

	void DespawnBalls() {
		PoolManager.Pools[kGachaBallPool].DespawnAll();
	}

	Transform SpawnGachaBall() {
		return PoolManager.Pools[kGachaBallPool].Spawn(ballData[rouletteTypes.RandomOne()].gameObject, spawnPointController.GetSpawnPoint(), Quaternion.identity, ballPool.transform);
	}

	public void Shake(bool fromClaim) {
		TurnPhysicsOn(true);

		foreach (var b in balls) {
			// Example: explosionForce 100, claim percent 0.5 and a random 0.8 give an upward force
			// of 40.
			b.rigid.AddForceAtPosition((fromClaim ? explosionForceClaimPercent : 1f) * explosionForce * new Vector2(0f, UnityEngine.Random.Range(minRandomPercent, maxRandomPercent)), b.transform.position);
		}
		if(! fromClaim) camShake.Shake();
	}

	public void HideClaimedBall() {
		// Returning on null makes a second call harmless.
		if(null == _claimedBall) return;
		DespawnBall(_claimedBall);
		_claimedBall = null;
	}
	#region Claiming
	/// <summary>
	/// No-op defaults let these be invoked without null checks when nobody subscribes.
	/// </summary>
	public Action<bool> onClaimReadyUpdate = a => { };
	public Action<GachaBall> onClaimedBall = a => { };
	private GachaBall _claimedBall;
	private bool _claimReady;
	private IEnumerator ClaimBallRoutine(GachaBall claimedBall) {
		if(claimedBall != null) {
			claimedBall.DisablePhysics();
			yield return null;	// allow rigid body to turn off
			_claimedBall = claimedBall;
			claimedBall.Show(ballDispenser.transform);
			yield return null;	// allow position to change
			onClaimedBall(claimedBall);
			yield return null;	// client renders ball natural size
			Shake(true);
		}
	}

	public bool claimReady {
		get { return _claimReady; }
		private set {
			if(_claimReady != value) {
				_claimReady = value;
				onClaimReadyUpdate(_claimReady);
				// Freezes the balls once they settle so they stay put until the next Shake.
				if(_claimReady) TurnPhysicsOn(false);
			}
		}
	}

	void TurnPhysicsOn(bool on) {
		foreach(var b in balls) {
			b.rigid.isKinematic = !on;
		}
	}
	#endregion // Claiming

	void FixedUpdate() {
		if(spawning) return;
		// Skipped while spawning so the machine is not reported ready mid-fill.
		claimReady = ! balls.Any(b => b.isMoving);
	}

	public void Claim() {
		// Lowest y wins; with no balls this is null and the routine does nothing.
		var claimedBall = balls.OrderBy(b => b.transform.position.y).FirstOrDefault();
		StartCoroutine(ClaimBallRoutine(claimedBall));
	}
}
