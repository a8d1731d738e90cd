/*
 * Holds the player's saved GameModel, runs the start and end of each round, and relays game events
 * through static Action fields that start as empty lambdas, so they can be called with no
 * subscriber. Play resets the last-round stats and then fires onPlay. SaveStats folds each new
 * reading into the running totals and bests. GameOver counts the game, saves, shows an ad and
 * fires onGameOver. Coin and gem deposits land after a coroutine delay, while spends apply at
 * once; both save and then raise onUpdateUI.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using System.Linq;

public class GameManager : Singleton<GameManager> {
	protected GameManager() {}

	public PlayerStatusType lastGameStatus;
	public string lastGameMessage;
	public int lastCoinsAcquired;
	public int lastMissionReward;
	public int lastPowerupsAcquired;
	public bool isPlaying {get; private set;}
	public bool showContinueVideo;
	public int numContinues;

	public string lastGameStatusString {
		get {
			return PlayerStatusConst.StringForType(lastGameStatus);
		}
	}

	// Main Actions
	public static System.Action onPlay = () => {};
	public static System.Action onUpdateUI = () => {};
	public static System.Action onUpdateDashboard = () => {};
	public static System.Action onGameOver = () => {};
	public static System.Action onGameOverComplete = () => {};
	public static System.Action onUpdateAvatar = () => {};
	public static System.Action onRewardedVideoPlay = () => {};
	public static System.Action<int> onShowPlayerHalo = (int a) => {};
	public static System.Action onPlayerQuitGame = () => {};

	// Mechanic Actions
	public void UpdateUI() {onUpdateUI();}
	public void UpdateDashboard() {onUpdateDashboard();}
	public void GameOverComplete() {onGameOverComplete();}
	public void UpdateAvatar() {onUpdateAvatar();}
	public void OnRewardedVideoPlay() {onRewardedVideoPlay();}
	public void ShowPlayerHalo(int value = -1) {onShowPlayerHalo(value);}
	public void PlayerQuitGame() {onPlayerQuitGame();}

	// Pill Actions
	public static System.Action<Pill> onPillStart = (Pill a) => {};
	public static System.Action<Pill> onPillEnd = (Pill a) => {};

	public void OnPillStart(Pill pill) {onPillStart(pill);}
	public void OnPillEnd(Pill pill) {onPillEnd(pill);}

	// Terminate Actions
	public static System.Action<bool> onTerminateContinue = (bool a) => {};
	public static System.Action onTerminatePause = () => {};

	public static void OnTerminateContinue(bool willContinue) {onTerminateContinue(willContinue);}

	public static void OnTerminatePause() {
		// Once the continues used reach GameSettings.maxContinues (2), the pause is skipped and
		// subscribers get onTerminateContinue(false). numContinues is not changed here.
		if (Instance.numContinues >= GameSettings.maxContinues) {
			OnTerminateContinue(false);
		}
		else {
			onTerminatePause();
		}
	}

	// Stat Actions
	public static System.Action<int> onTotalScoreUpdate = (int a) => {};
	public static System.Action<int> onTotalBlocksUpdate = (int a) => {};
	public static System.Action<int> onTotalKillsUpdate = (int a) => {};
	public static System.Action<double> onTotalPlayTimeUpdate = (double a) => {};
	public static System.Action<int> onTotalGamesCompletedUpdate = (int a) => {};

	// UI Properties
	private GameModel _model;
	public GameModel model {
		get {
			if (_model == null) {
				// Loaded lazily on first access. The fixes below change only the object in memory
				// and are written to storage on the next Save.
				_model = GameModel.Load();

				// Convert old avatar names
				if (SkinDataConst.convertedNames.ContainsKey(_model.skinName)) {
					_model.skinName = SkinDataConst.convertedNames[_model.skinName];
				}

				// New players default to the touch point control
				if (_model.totalScore <= 0) {
					// Any player whose totalScore is still 0 or less gets TouchPoint on every
					// load, even if a different control was saved.
					_model.control = ControlType.TouchPoint;
				}
			}

			return _model;
		}
	}

	public void Save() {
		// Nothing is written if model was never read.
		if (_model != null) {
			_model.Save();
		}
	}

	void Awake() {
		CustomDebug.Log("isTestFlight = " + Utility.isTestFlight.ToString());
	}

	// Use this for initialization
	void Start () {
		isPlaying = false;
	}

	public void Play() {
		// isPlaying stays false while the stats are reset and the onPlay handlers run; it turns
		// true only after they return.
		isPlaying = false;

		lastGameMessage = string.Empty;
		
		UnityEngine.Analytics.Experimental.AnalyticsEvent.GameStart();
		AnalyticsManager.LogEvent("StartedGame", new Dictionary<string, string>{
			{"avatar", Instance.model.skinName}
		});

		AdsManager.Instance.ShowBanner();

		// Zeroing these makes the first SaveStats call of the round subtract nothing from the
		// totals.
		model.lastScore = 0;
		model.lastPercentage = 0;
		model.lastBlocks = 0;
		model.lastKills = 0;
		onPlay();

		isPlaying = true;
	}

	public void GameOver() {
		// A message set by a caller before GameOver is kept; Play clears it, so a message never
		// carries over into the next round.
		if (!lastGameMessage.IsNullOrEmpty()) {
			// Keep custom game messages
		}
		else {
			lastGameMessage = lastGameStatusString;
		}

		CustomDebug.Log("Game Over: " + lastGameMessage);

		// AI Stats
		AIDataConst.OnGameOver();

		isPlaying = false;

		UnityEngine.Analytics.Experimental.AnalyticsEvent.GameOver();
		AnalyticsManager.LogEvent("CompletedGame", new Dictionary<string, int>{
			{"Score", Instance.model.lastScore}
		});

		AdsManager.Instance.HideBanner();

		// Update games completed
		model.gamesCompleted++;
		Save();

		// The continue video replaces the interstitial for this game over; only one of the two is
		// attempted.
		if (showContinueVideo) {
			AdsManager.Instance.ShowRewardedVideo(AdEventType.EndContinue);
		}
		else {
			AdsManager.Instance.AttemptInterstitial();
		}

		// Rating popup
		RatingManager.Instance.CheckForRating();
		
		onGameOver();
	}

	void OnApplicationPause(bool paused) {
		if (paused) {
			Save();
		}
	}

	/**
	 * Save the score while subtracting from totalScore the last game score
	 */
	public void SaveStats(int score, float percentage, int blocks, int kills, double seconds = 0) {
		// Each total drops the previous reading for this round and adds the new one. With
		// totalScore 1000, lastScore 50 and score 80, the result is 1030. Repeated calls in one
		// round replace the figures rather than stack them. Seconds, by contrast, are always
		// added, so seconds must be only the time since the last call. Nothing is saved here.
		model.totalScore = model.totalScore - model.lastScore + score;
		model.totalBlocks = model.totalBlocks - model.lastBlocks + blocks;
		model.totalKills = model.totalKills - model.lastKills + kills;
		model.totalSeconds += seconds;

		model.lastScore = score;
		model.lastPercentage = percentage;
		model.lastBlocks = blocks;
		model.lastKills = kills;

		// Bests are compared against the values just stored, so a single call both records the
		// round and raises a best.
		if (model.lastScore > model.bestScore) {
			model.bestScore = model.lastScore;
		}
		if (model.lastPercentage > model.bestPercentage) {
			model.bestPercentage = model.lastPercentage;
		}
		if (model.lastBlocks > model.bestBlocks) {
			model.bestBlocks = model.lastBlocks;
		}
		if (model.lastKills > model.bestKills) {
			model.bestKills = model.lastKills;
		}
	}

	public bool IsGated() {
		// Players whose ageRange is 0 or 1 are gated. GameModel defaults to 4, so players start
		// ungated.
		return Instance.model.ageRange <= 1;
	}

	/**
	 * Deposit coins into players account, update UI
	 */
	public void DepositCoins(int coins, float delay = 0, string source = "default", bool doubled = false) {
		// The balance changes only after the delay in seconds passes, so model.coins is still the
		// old value when this returns.
		StartCoroutine(AddCoins(coins, delay, source, doubled));
	}

	IEnumerator AddCoins(int coins, float delay = 0, string source = "default", bool doubled = false) {
		yield return new WaitForSeconds(delay);
		MasterAudio.PlaySound("coins", 1.0f, null, 0.0f, null, false, false);
		AnalyticsManager.LogEvent("DepositCoins", new Dictionary<string, object> {
			{"NumCoins", coins},
			{"Source", source},
			{"IsDoubled", doubled}
		});
		model.coins += coins;
		Save();
		UpdateUI();
	}

	public void SpendCoins(int coins, string sink = "default", string item = "default") {
		AnalyticsManager.LogEvent("SpendCoins", new Dictionary<string, object> {
			{"NumCoins", coins},
			{"Sink", sink},
			{"Item", item}
		});
		model.coins -= coins;
		Save();
		// The value reported is the balance after subtraction.
		UnityEngine.Analytics.Experimental.AnalyticsEvent.ConsumableSpent("coins", coins, model.coins, null, null);
		UpdateUI();
	}

	public void DepositGems(int gems, float delay = 0, string source = "default", bool doubled = false) {
		StartCoroutine(AddGems(gems, delay, source, doubled));
	}

	IEnumerator AddGems(int gems, float delay = 0, string source = "default", bool doubled = false) {
		// Gems use the same delay, the same "coins" sound and the same save-then-UI order as
		// AddCoins.
		yield return new WaitForSeconds(delay);
		MasterAudio.PlaySound("coins", 1.0f, null, 0.0f, null, false, false);
		AnalyticsManager.LogEvent("DepositGems", new Dictionary<string, object> {
			{"NumGems", gems},
			{"Source", source},
			{"IsDoubled", doubled}
		});
		model.gems += gems;
		Save();
		UpdateUI();
	}

	public void SpendGems(int gems, string sink = "default", string item = "default") {
		AnalyticsManager.LogEvent("SpendGems", new Dictionary<string, object> {
			{"NumGems", gems},
			{"Sink", sink},
			{"Item", item}
		});
		model.gems -= gems;
		Save();
		UnityEngine.Analytics.Experimental.AnalyticsEvent.ConsumableSpent("gems", gems, model.gems, null, null);
		UpdateUI();
	}
}
