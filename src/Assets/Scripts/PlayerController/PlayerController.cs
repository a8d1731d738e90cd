using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using Gamelogic.Grids;
using UnityEngine;
using PathologicalGames;
using DG.Tweening;
using System.Diagnostics;

public abstract class PlayerController : MonoBehaviour {
	
	public enum Type {
		Main,
		AI
	}
	
	// Component cache
	InputController inputController;
	protected AvatarController avatarController;
	PlayerPoolController playerPoolController;

	// Prefab
	public GameObject deathParticlesPrefab;

	// Settings
	public float speed;
	public float scoreMultiplier;
	public Vector3 initialPosition;
	public int initialRadius;
	public AIAttackType attackType;

	protected Stopwatch sessionWatch = new Stopwatch ();

	// Status
	public HeadController headController { get; private set; }
	public TrailController trailController { get; private set; }
	public HashSet<PointyHexPoint> trailPoints { get; private set; }
	Pill _pill;
	public bool hasPill { get { return pill != null; } }
	public Pill pill {
		get { return _pill; }
		// Only a non-null assignment fires OnPillAcquired; clearing the pill is silent.
		set {
			_pill = value;
			if (_pill != null) {
				OnPillAcquired();
			}
		}
	}
	protected virtual void OnPillAcquired() {
	}
	
	public int coinsAcquired { get; set; }
	public int powerupsAcquired { get; set; }
	
	int _leaderboardPlace = -1;
	public int leaderboardPlace {
		get { return _leaderboardPlace; }
		set {
			// Notifies only when the value changes and a game is running; Initiate writes the
			// field directly to skip this.
			if (_leaderboardPlace != value) {
				_leaderboardPlace = value;
				if (GameManager.Instance.isPlaying) {
					OnLeaderboardPlacementUpdate();
				}
			}
		}
	}
	protected virtual void OnLeaderboardPlacementUpdate() {
	}

	float _speedMultiplier = 1;
	public float speedMultiplier {
		get { return _speedMultiplier; }
		set
		{
			// Re-applies the current heading so the rigidbody velocity takes the new multiplier at
			// once; setting 0 stops the head.
			_speedMultiplier = value;
			OnMoveDirection(currentDirection);
		}
	}

	public AIAttackMatrix attackMatrix { get { return AIDataConst.attack[attackType]; } }
	public bool shouldAttack { get { return attackMatrix.shouldAttack; } }

	Vector3 _currentDirection;
	public Vector3 currentDirection {
		get { return _currentDirection; }
		set {
			if (_currentDirection != value) {
				_currentDirection = value;
				avatarController.SetDirection(_currentDirection);
			}
		}
	}
	public Vector3 velocity { get { return currentDirection * speed * speedMultiplier; }}

	public PlayerStatusType status { get; private set; }

	public abstract Type type { get; }

	string _playerName;
	public string playerName {
		get { return _playerName; }
		set {
			_playerName = value;
			playerNameMesh.text = value;
			// Also renames the GameObject as "<type> - <name>", so playerNameMesh must already be
			// cached by Awake.
			name = type + " - " + value;
		}
	}

	/// <summary>
	/// Cut to 10 characters for the board, e.g. a 14-character name keeps its first 10.
	/// </summary>
	public string leaderboardName {
		get {
			if (playerName == null) return string.Empty;
			if (playerName.Length > 10) return playerName.Substring(0, 10);
			return playerName;
		}
	}

	TextMesh playerNameMesh;
	
	int _score;
	protected virtual void OnScoreUpdate() {
		GameManager.Instance.UpdateDashboard();
	}
	public int score {
		get { return _score; }
		set { _score = value; OnScoreUpdate(); }
	}

	/// <summary>
	/// Share of the original playable cells owned, as 0–100; e.g. 50 of 400 cells gives 12.5.
	/// </summary>
	public float percentage { get { return (float)homebase.Count / mapController.originalTotalAvailablePoints * 100; } }
	public int blocks { get { return homebase.Count; } }

	protected virtual void OnKillsUpdate() {
	}
	public int kills { get; private set; }
	protected virtual void OnKillsOutsideUpdate() {
	}
	public int killsOutside { get; private set; }
	protected virtual void OnKillsInsideUpdate() {
	}
	public int killsInside { get; private set; }
	public int killsOutsideTotal { get; private set; }
	public int killsInsideTotal { get; private set; }

	/// <summary>
	/// A kill counts as inside or outside by where this player is at that moment; the per-trip
	/// counters reset on region change, the totals only in Initiate.
	/// </summary>
	void IncrementKill() {
		kills++;
		OnKillsUpdate();
		
		if (IsInside()) {
			killsInside++;
			killsInsideTotal++;
			OnKillsInsideUpdate ();
		} else {
			killsOutside++;
			killsOutsideTotal++;
			OnKillsOutsideUpdate ();
		}
	}

	public ColorType playerColorType;
	public Color playerColor { get { return ColorDataConst.data[playerColorType]; }}
	Color _trailColor;
	public Color trailColor { get { return _trailColor; } }

	protected string _baseName; 
	public virtual string baseName {
		get {
			// Picked once and cached until PostTerminated clears it for the next spawn.
			if (_baseName.IsNullOrEmpty())
				_baseName = SpriteManager.Instance.GetRandomBaseName(GameManager.Instance.model.baseName, 0.1f);
			return _baseName;
		}
	}

	Homebase _homebase;

	protected PlayerFSM fsm;

// Accessors

	public HeadController head { get { return headController; } }
	public PointyHexPoint headPoint { get { return mapController.GetPoint(headPosition); } }
	public Vector3 headPosition { get { return headController.transform.position; } }
	public MapController mapController { get { return playerPoolController.mapController; } }
	public int minimumHexBetweenMainPlayer { get { return ConfigManager.Instance.model.minimumHexBetweenMainPlayer; } }
	public int minimumHexBetweenPlayers { get { return ConfigManager.Instance.model.minimumHexBetweenPlayers; } }
	public abstract int minimumHexDistance { get; }

	/// <summary>
	/// Created lazily; PostTerminated nulls it so a reused pooled player starts with an empty base.
	/// </summary>
	public Homebase homebase { get { if (_homebase == null) _homebase = new Homebase(); return _homebase; } }

	void Awake() {
		fsm = GetComponent<PlayerFSM>();
		playerPoolController = GetComponentInParent<PlayerPoolController>();
		inputController = GetComponent<InputController>();
		headController = GetComponentInChildren<HeadController>();
		trailController = GetComponentInChildren<TrailController>();
		avatarController = GetComponentInChildren<AvatarController>();
		playerNameMesh = GetComponentInChildren<TextMesh>();

		playerColorType = GameManager.Instance.model.color;
	}

	public abstract bool isMainPlayer { get; }

	protected virtual void OnUpdateAvatar() {
	}

	/// <summary>
	/// Range with ints excludes the maximum, so start stats are kills 0–9 and score 100–999.
	/// </summary>
	public void SetRandomStats(bool isStartGame) {
		if (isStartGame) {
			kills = UnityEngine.Random.Range (0, 10);
			score = UnityEngine.Random.Range (100, 1000);
		} else {
			kills = 0;
			score = 0;
		}
	}

	void OnMoveDirection(Vector2 targetDirection) {
		// Turns 15% of the way toward the input per call; e.g. from (1,0) toward (0,1) the result
		// is about (0.985,0.174), roughly 10 degrees.
		currentDirection = Vector3.Lerp(
			currentDirection.normalized,
			targetDirection.normalized,
			0.15f)
			.normalized;
		headController.rb.velocity = velocity;
	}

	public bool IsBase(PointyHexPoint point) {
		return mapController.IsBaseOf(this, point);
	}
	
	public bool IsInside() {
		return mapController.IsBaseOf(this);
	}
	
	public bool DidHitEdge() {
		return mapController.IsMapEdgePoint(headPoint);
	}

	PointyHexPoint lastInsidePoint;

	public Vector3 lastInsidePosition { get { return mapController.GetPosition(lastInsidePoint); } }

	DateTime outsideEnteredAt;

	public virtual void Initiate() {
		// Written to the field so no placement event fires during reset.
		_leaderboardPlace = -1;
		status = PlayerStatusType.Alive;
		pill = null;
		// The setter pushes velocity to headController.rb, so Awake must have run first.
		speedMultiplier = 1;
		scoreMultiplier = 1;
		powerupsAcquired = 0;
		coinsAcquired = 0;
		kills = 0;
		killsOutside = 0;
		killsOutsideTotal = 0;
		killsInside = 0;
		killsInsideTotal = 0;
		currentDirection = UnityEngine.Random.insideUnitCircle.normalized;
		_trailColor = playerColor;
		// Trail cells use the player colour at 20% alpha.
		_trailColor.a = 0.2f;

		trailController.Initiate();
		headController.Initiate();
		inputController.Initiate();
		avatarController.Initiate();
		fsm.Initiate();
	}

	protected virtual void OnBlocksCaptured(int blocks) {
	}

	public void Inside_Enter() {
		trailController.OnInsideEnter();
		
		// Fill starts from lastInsidePoint, so that must still be the exit cell here; it is moved
		// to the head only afterwards.
		var fillCount = mapController.Fill(this, trailPoints, lastInsidePoint, headPoint);
		if (fillCount > 0) {
			// Rounded to nearest: 7 cells at multiplier 1.5 gives 10.5 + 0.5 = 11 points.
			score += (int) (fillCount * scoreMultiplier + 0.5f);
			OnBlocksCaptured(fillCount);
		}
		
		lastInsidePoint = headPoint;
		killsInside = 0;
	}

	public void Inside_Update() {
		lastInsidePoint = headPoint;
	}

	/// <summary>
	/// Zero while inside; otherwise seconds since Outside_Enter.
	/// </summary>
	public double timeSurvivedOutside { get { return IsInside() ? 0 : (DateTime.UtcNow - outsideEnteredAt).TotalSeconds; } }

	PointyHexPoint lastPoint;

	public void Outside_Enter() {
		trailController.OnOutsideEnter();
		// A fresh set per trip, so IsTrail only sees the current excursion.
		trailPoints = new HashSet<PointyHexPoint>();
		// Starting from the exit cell lets the first outside cell be checked for a gap against the
		// base.
		lastPoint = lastInsidePoint;
		killsOutside = 0;
		outsideEnteredAt = DateTime.UtcNow;
	}

	void ApplyTrailPoint(PointyHexPoint point) {
		mapController.GetSpriteCell(point).ApplyColor(trailColor);
		trailPoints.Add(point);
	}

	public virtual void Outside_Update() {
		trailController.AddPoint(headPosition);

		var point = headPoint;
		
		// Each cell is painted and recorded once per trip; revisits change nothing.
		if (!trailPoints.Contains(point)) {
			ApplyTrailPoint(point);
			
			// When the head skips cells in one step, the path between them is painted too; both
			// ends are excluded since they are already handled.
			if (lastPoint != point &&
			    !lastPoint.GetNeighbors().Any(p => p == point)) {
				CustomDebug.LogWarning(playerName + " - Disconnection detected: " + lastPoint + " -> " + point);
				foreach (var linkPoint in mapController.FindPath(this, lastPoint, point).Except(new [] { lastPoint, point })) {
					CustomDebug.LogWarning(playerName +  " - Applying point: " + linkPoint);
					ApplyTrailPoint(linkPoint);
				}
			}
			
			lastPoint = point;
		}
	}

	protected IEnumerator TerminatedAnimation(float delay, Action postAction) {
		// Only these four deaths spawn particles; winning, backgrounding, quitting and game-over
		// end without them.
		if (status == PlayerStatusType.Dead_EdgeHit ||
			status == PlayerStatusType.Dead_TrailHit ||
			status == PlayerStatusType.Dead_HeadHit ||
		    status == PlayerStatusType.Dead_BaseGone) {
			var particles = PoolManager.Pools["ParticlePool"].Spawn (deathParticlesPrefab, headController.transform.position, Quaternion.identity);
			var particleSystem = particles.gameObject.GetComponent<ParticleSystem>();
			particleSystem.startColor = playerColor;
			PoolManager.Pools["ParticlePool"].Despawn (particles, 2f);
		}

		playerNameMesh.text = string.Empty;
		
		speedMultiplier = 0;
		currentDirection = Vector3.zero;
		headController.rb.velocity = Vector3.zero;
		// With the collider off, nothing can hit this head while the delay runs.
		headController.col.enabled = false;
		avatarController.Terminate();
		trailController.Terminate();

		// Restores each trail cell to its grid-model look; cells absent from the model are
		// skipped.
		if (!trailPoints.IsNullOrEmpty()) {
			foreach (var point in trailPoints) {
				if (!mapController.GridModel.Contains(point))
					continue;
				mapController.GetSpriteCell(point)
					.ApplyModel(mapController.GridModel[point])
						.Animate(mapController.GridModel[point]);
			}		
		}
		
		trailPoints = null;
	
	    yield return new WaitForSeconds(delay);
	    if (postAction != null) postAction();
	}

	/// <summary>
	/// Runs after the delay; clears cached base data so the pooled object can be reused, then hands
	/// the player back to the pool.
	/// </summary>
	protected void PostTerminated() {
		headController.Terminate();
		mapController.Terminate(this);
		_homebase = null;
		_baseName = null;
		playerPoolController.Terminate(this);
	}

	public virtual void Terminated_Enter(float delay = 0f) {
		StartCoroutine(TerminatedAnimation(delay, () => PostTerminated()));
	}

	public bool IsTrail(PointyHexPoint point) {
		// trailPoints is null before the first trip outside and after termination, so answer false
		// then.
		if (!fsm.hasInitiated)
			return false;
		if (fsm.state != PlayerFSM.States.Outside)
			return false;
		return trailPoints.Contains(point);
	}

	void OnEnable() {
		inputController.onMoveDirection += OnMoveDirection;
		GameManager.onUpdateAvatar += OnUpdateAvatar;
		GameManager.onPlayerQuitGame += OnPlayerQuitGame;
	}

	void OnDisable() {
		inputController.onMoveDirection -= OnMoveDirection;
		GameManager.onUpdateAvatar -= OnUpdateAvatar;
		GameManager.onPlayerQuitGame -= OnPlayerQuitGame;
	}

	void OnSpawned(SpawnPool pool) {
		if (playerPoolController == null)
			playerPoolController = GetComponentInParent<PlayerPoolController>();
	}

	void OnDespawned(SpawnPool pool) {
	}

	DateTime bgTime;

	void OnApplicationPause(bool paused) {
		if (paused) {
			bgTime = DateTime.Now;
		} else {
			// Only the main player during play dies, and only after more than 10 seconds paused; a
			// default bgTime means no pause was seen.
			if (bgTime != default(DateTime) &&
				GameManager.Instance.isPlaying &&
			    isMainPlayer) {
				if (DateTime.Now.IsFutureOf(bgTime.AddSeconds(10))) {
					CustomDebug.Log ("Dying from backgrounding.");
					Kill (PlayerStatusType.Dead_Background);
				}
			}
		}
	}

	void Terminate(PlayerStatusType status) {
		KillBy(null, status);
	}

	public PlayerController killedByPlayer { get; private set; }

	/// <summary>
	/// Status and killer are set before OnKilled so the input controller and Terminated state see
	/// them.
	/// </summary>
	void KillBy(PlayerController killedByPlayer, PlayerStatusType killedByStatus) {
		status = killedByStatus;
		this.killedByPlayer = killedByPlayer;
		OnKilled ();
	}

	protected virtual void OnKilled() {
		inputController.Terminate(status);
		fsm.ChangeState(PlayerFSM.States.Terminated);
	}

	/// <summary>
	/// The killer is credited before the victim terminates; 100 × multiplier is truncated, e.g. 1.5
	/// gives 150.
	/// </summary>
	public void Kill(PlayerController killedPlayer, PlayerStatusType status) {
		IncrementKill();
		score += (int) (100f * scoreMultiplier);

		killedPlayer.KillBy(this, status);
	}

	public void Kill(PlayerStatusType status) {
		Terminate(status);
	}

	public virtual void Won() {
		Terminate(PlayerStatusType.Won);
	}

	public virtual void OnGameOver() {
		Terminate(PlayerStatusType.Dead_UserTerminated);
	}

	void OnPlayerQuitGame() {
		Terminate (PlayerStatusType.Dead_PlayerQuit);
	}
}
