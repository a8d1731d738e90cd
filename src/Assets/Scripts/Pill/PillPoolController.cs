/*
 * Keeps pills on the map for each game. When GameManager raises onPlay, it spawns
 * GameSettings.numPills pills from the pool named PillPool, each made from a prefab chosen by
 * RandomOne, and puts each at a point from the map's availableInitialPoints. When onGameOver is
 * raised, the whole pool is despawned. The handlers stay subscribed only while the component is
 * enabled.
 */
using UnityEngine;
using PathologicalGames;

public class PillPoolController : MonoBehaviour {
	static readonly string kPillPool = "PillPool";

	public MapController mapController;
	public GameObject[] pillPrefabs;

	public void Place(Pill pill) {
		pill.transform.position = mapController.GetPosition(mapController.availableInitialPoints.RandomOne());
	}

	void OnPlay() {
		for (var i = 0; i < GameSettings.numPills; ++i) {
			var pill = PoolManager.Pools[kPillPool].Spawn(pillPrefabs.RandomOne()).GetComponent<Pill>();
			// This is assigned before Place so that Pill.Respawn can later call back into this
			// controller.
			pill.pillPoolController = this;
			Place(pill);
		}
	}

	void OnGameOver() {
		PoolManager.Pools[kPillPool].DespawnAll();
	}

	void OnEnable() {
		GameManager.onPlay += OnPlay;
		GameManager.onGameOver += OnGameOver;
	}

	void OnDisable() {
		GameManager.onPlay -= OnPlay;
		GameManager.onGameOver -= OnGameOver;
	}
}
