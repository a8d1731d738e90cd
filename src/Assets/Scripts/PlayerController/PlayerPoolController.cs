/*
 * Spawns and tracks the AI opponents for one game. OnPlay creates the starting AIs from the
 * "PlayerPool" pool and starts the map. Terminate despawns a dead AI and spawns a replacement
 * while fewer than maxAIPlayers have been spawned; otherwise it declares the main player the
 * winner once no AIs remain. OnGameOver notifies every player and clears the list.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Gamelogic.Grids;
using PathologicalGames;
using UnityEngine;

public class PlayerPoolController : MonoBehaviour {
	public MapController mapController;
	public GameObject aiPrefab;
	
	List<AIPlayerController> _aiPlayers = new List<AIPlayerController>();
	public List<AIPlayerController> aiPlayers { get { return _aiPlayers; } }

	/// <summary>
	/// Counts every AI spawned this game, dead ones included, so it caps total spawns rather than
	/// live AIs.
	/// </summary>
	int spawnCount;
	
	public IEnumerable<PlayerController> allPlayers
	{
		get
		{
			yield return mainPlayer;
			foreach (var aiplayer in aiPlayers) {
				yield return aiplayer;
			}
		}
	}

	public MainPlayerController mainPlayer;

	AIPlayerController AddAIPlayer() {
		var spawnSpec = PoolManager.Pools["PlayerPool"].Spawn(aiPrefab);
		var go = spawnSpec.gameObject;
		var player = go.GetComponent<AIPlayerController>();

		return player;
	}

	bool spawnAIEnabled;

	void OnPlay() {
		spawnAIEnabled = true;
		spawnCount = 0;

		var colorPool = Utility.EnumEnumerable<ColorType>().ToList();
		colorPool.Remove(mainPlayer.playerColorType);
		colorPool.Shuffle();

		var rouletteList = AIDataConst.attack.CreateRouletteList(100);
		int colorIndex = 0;
		
		for (var i = 0; i < GameSettings.numAIPlayers; ++i) {
			var player = AddAIPlayer();
			
			player.attackType = rouletteList.RandomOne();
			// Colors cycle through the shuffled pool, which excludes the main player's color. With
			// 5 colors and 7 AIs, the sixth and seventh AIs reuse the first two colors.
			player.playerColorType = colorPool[colorIndex];
			colorIndex = (colorIndex + 1) % colorPool.Count;
			player.SetRandomStats (true);
			
			_aiPlayers.Add(player);
			spawnCount++;
		}

		// The event is static, so OnGameOver removes this handler again; otherwise the next game
		// would add a second one.
		MapController.onAvailableInitialPointsIncrease += OnAvailableInitialPointsIncrease;
		
		mapController.OnPlay();
	}

	void OnAvailableInitialPointsIncrease(HashSet<PointyHexPoint> availableInitialPoints) {
		spawnAIEnabled = true;
	}

	void OnGameOver() {
		allPlayers.ForEach (p => p.OnGameOver());
		_aiPlayers.Clear();

		mapController.OnGameOver();
		
		MapController.onAvailableInitialPointsIncrease -= OnAvailableInitialPointsIncrease;
	}
	
	public void Terminate(PlayerController player) {
		if (player.isMainPlayer) {
			GameManager.Instance.GameOver();
			return;
		}

		var aip = player as AIPlayerController;
		PoolManager.Pools["PlayerPool"].Despawn (aip.gameObject.transform);
		_aiPlayers.Remove (aip);

		if (spawnCount < GameSettings.maxAIPlayers &&
		    GameManager.Instance.isPlaying)
			SpawnAI ();
		else {
			if (aiPlayers.Count == 0 && mainPlayer.status == PlayerStatusType.Alive) {
				mainPlayer.Won ();
			}
		}
	}

	void SpawnAI() {
		if (!spawnAIEnabled) 
			return;
		
		var player = AddAIPlayer();
		player.SetRandomStats (false);
		player.playerColorType = Utility.RandomEnum<ColorType>();

		_aiPlayers.Add (player);
		spawnCount++;
		// The AI stays in the list and in spawnCount even if it cannot be placed. A failed
		// placement stops further spawns until OnAvailableInitialPointsIncrease re-enables them.
		if (!mapController.InitiatePlayer (player)) {
			CustomDebug.LogWarning ("Unable to place player");
			spawnAIEnabled = false;
		}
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
