using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Persisted player profile, stats and settings. GameManager.model loads it once through
/// GameModel.Load and writes it back with Save.
/// </summary>
public class GameModel : Model<GameModel> {
	// Profile Data

	/**
	 * <string> User entered name
	 */
	public string userName = "Hexar.io";

	/**
	 * <ColorType> User Selected Color
	 */
	public ColorType color = ColorType.OriginalBlue;

	/**
	 * <string> The skin name
	 */
	public string skinName = SpriteManager.DEFAULT_SKIN_NAME;

	/**
	 * <string> The skin base name
	 */
	public string baseName = SpriteManager.DEFAULT_BASE_NAME;

	/// <summary>
	/// Has no initialiser, so it starts at the enum's zero value. GameManager sets TouchPoint for
	/// players whose total score is not above zero.
	/// </summary>
	public ControlType control;

	/**
	 * <int> Players coins
	 */
	public int coins = 250;

	/**
	 * <int> Players gems
	 */
	public int gems;

	/**
	 * <string> User id for leaderboard
	 */
	public string userId = Utility.MD5(DateTime.UtcNow.Ticks.ToString());

	/**
	 * <int> user age range on sign up
	 */
	public int ageRange = 4;

	// Game Status

	/**
	 * <int> Game Over Last Game Play Data: Score
	 */
	public int lastScore;

	/**
	 * <float> Game Over Last Game Play Data: Percentage
	 */
	public float lastPercentage;

	/**
	 * <int> Game Over Last Game Play Data: Blocks; used to calculate percentage
	 */
	public int lastBlocks;
	
	/**
	 * <int> Game Over Last Game Play Data: Kills
	 */
	public int lastKills;

	// Best Game Play Data
	
	/**
	 * <int> Best Game Play Data: Score
	 */
	public int bestScore;
	
	/**
	 * <float> Best Game Play Data: Percentage
	 */
	public float bestPercentage;
	
	/**
	 * <int> Best Game Play Data: Blocks
	 */
	public int bestBlocks;
	
	/**
	 * <int> Best Game Play Data: Kills
	 */
	public int bestKills;

	/**
	 * <int> cumulative score across games for player from first launch
	 */
	private int _totalScore;
	/// <summary>
	/// Listeners are notified only when the value actually changes. Assigning the current value
	/// fires nothing.
	/// </summary>
	public int totalScore {
		get {
			return _totalScore;
		}
		set {
			if (_totalScore != value) {
				_totalScore = value;
				// Guards against the static action having been set to null by other code.
				if (GameManager.onTotalScoreUpdate != null) {
					GameManager.onTotalScoreUpdate(_totalScore);
				}
			}
		}
	}

	/**
	 * <int> cumulative blocks across games for player from first launch
	 */
	private int _totalBlocks;
	public int totalBlocks {
		get {
			return _totalBlocks;
		}
		set {
			if (_totalBlocks != value) {
				_totalBlocks = value;
				if (GameManager.onTotalBlocksUpdate != null) {
					GameManager.onTotalBlocksUpdate(_totalBlocks);
				}
			}
		}
	}

	/**
	 * <int> cumulative kills across games for player from first launch
	 */
	private int _totalKills;
	public int totalKills {
		get {
			return _totalKills;
		}
		set {
			if (_totalKills != value) {
				_totalKills = value;
				if (GameManager.onTotalKillsUpdate != null) {
					GameManager.onTotalKillsUpdate(_totalKills);
				}
			}
		}
	}

	/**
	 * <double> cumulative playtime in seconds across games for player from first launch
	 */
	private double _totalSeconds;
	public double totalSeconds {
		get {
			return _totalSeconds;
		}
		set {
			// Uses exact double comparison, so any difference, however small, fires the update.
			if (_totalSeconds != value) {
				_totalSeconds = value;
				if (GameManager.onTotalPlayTimeUpdate != null) {
					GameManager.onTotalPlayTimeUpdate(_totalSeconds);
				}
			}
		}
	}

	/**
	 * <int> cumulative number of games played
	 */
	private int _gamesCompleted;
	/// <summary>
	/// GameManager.GameOver increments this by one per finished game, and each increment notifies
	/// listeners.
	/// </summary>
	public int gamesCompleted {
		get {
			return _gamesCompleted;
		}
		set {
			if (_gamesCompleted != value) {
				_gamesCompleted = value;
				if (GameManager.onTotalGamesCompletedUpdate != null) {
					GameManager.onTotalGamesCompletedUpdate(_gamesCompleted);
				}
			}
		}
	}

	/**
	 * <List<string>> Which bases the player has purchased
	 */
	public List<string> basesPurchased = new List<string> {SpriteManager.DEFAULT_BASE_NAME};

	// Settings Data

	/**
	 * <boolean> If the players enables sound
	 */
	public bool sound = true;

	/**
	 * <float> Percent of sound volume
	 */
	public float soundPercent = 1f;

	/**
	 * <boolean> If the player enables the pointer
	 */
	public bool pointer = true;

	/**
	 * <boolean> If the player enables local reminders
	 */
	public bool reminders = true;

	/**
	 * <boolean> If the player has seen the mandatory age gate for the app store
	 */
	public bool didShowAgeGate = false;
	
	/**
	 * <boolean> If the player has seen the help screen
	 */
	public bool didViewHelp = false;
	
	/**
	 * <boolean> If the player has changed their profile
	 */
	public bool didChange = false;

	/**
	 * <boolean> If the player has seen the review popup
	 */
	public bool didShowRatingPopup = false;

	/**
	 * <boolean> If the player has seen the local reminders popup
	 */
	public bool didShowLocalRemindersPopup = false;

	/**
	 * <boolean> If the player has seen the register notifications popup
	 */
	public bool didShowRegisterNotificationsPopup = false;

	/**
	 * <boolean> If the player has clicked the facebook link
	 */
	public bool didClickFacebook = false;

	/**
	 * <boolean> If the player has clicked the twitter link
	 */
	public bool didClickTwitter = false;

	/**
	 * <boolean> If the player has clicked the instagram link
	 */
	public bool didClickInstagram = false;

	/**
	 * <boolean> If the player paid to remove ads
	 */
	public bool disableAds = false;

	/**
	 * <DateTime> The last time news was read so another can send
	 */
	public DateTime lastNewsRead = DateTime.MinValue;

	/**
	 * <Dictionary<string:bool>> Which popups the player has viewed
	 */
	private Dictionary<string, bool> _popupData;
	/// <summary>
	/// Created on first read, so loaded data without this field still yields an empty dictionary. A
	/// null passed to the setter is replaced on the next read.
	/// </summary>
	public Dictionary<string, bool> popupData {
		get {
			if (_popupData == null) {
				_popupData = new Dictionary<string, bool>();
			}
			return _popupData;
		}
		set {
			_popupData = value;
		}
	}

	/**
	 * <Dictionary<string:bool>> Which bonuses the player has collected
	 */
	private Dictionary<string, bool> _bonusData;
	/// <summary>
	/// Same lazy creation as popupData: reads never return null.
	/// </summary>
	public Dictionary<string, bool> bonusData {
		get {
			if (_bonusData == null) {
				_bonusData = new Dictionary<string, bool>();
			}
			return _bonusData;
		}
		set {
			_bonusData = value;
		}
	}

	/**
	 * <Dictionary<NoodleAndroidPermission:bool>> Which permissions the player has viewed
	 */
	private Dictionary<NoodleAndroidPermission, bool> _permissionData;
	/// <summary>
	/// Same lazy creation as popupData: reads never return null.
	/// </summary>
	public Dictionary<NoodleAndroidPermission, bool> permissionData {
		get {
			if (_permissionData == null) {
				_permissionData = new Dictionary<NoodleAndroidPermission, bool>();
			}
			return _permissionData;
		}
		set {
			_permissionData = value;
		}
	}

	/**
	 * Device Quality
	 */
	public DeviceQualityType deviceQuality;
}
