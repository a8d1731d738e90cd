/*
 * Runs the game's menu, options, missions, in-game HUD, continue prompt and game-over screens by
 * reading and writing the model on the GameManager singleton, usually saving right after a change.
 * Start sets up the panels, the option labels and the chosen control layout, then calls UpdateUI
 * to fill both screens from the model. While GameManager reports a game in progress, Update turns
 * touch or device direction into Move calls. GameManager, MissionFactory and the gacha controller
 * raise events that OnEnable subscribes and OnDisable removes; these reach the dashboard, halo,
 * pill, continue-timer and game-over handlers. Play, and PlayBigger through the rewarded-video
 * event, lead into StartGame, which enables touch controls; game over disables them again.
 */
using DG.Tweening;
using PaperPlaneTools;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Analytics.Experimental;
using UnityEngine.UI;

/// <summary>
/// Public fields are wired in the editor and used without null checks. Paired arrays must be long
/// enough for the indexes used below: leaderNames and leaderScores need leaderboardCapacity
/// entries, and the mission arrays need one entry per mission in a set.
/// </summary>
public class RootController : MonoBehaviour
{
	/// <summary>
	/// Source of the player pool, reached through the playerPoolController property.
	/// </summary>
	public MapController mapController;
	/// <summary>
	/// Shown and hidden by the bonus handlers; its onClaimedBall and onClaimReadyUpdate events
	/// drive the grab and claim buttons.
	/// </summary>
	public GachaController gachaController;

	/// <summary>
	/// Start shows main, StartGame swaps the menus for gamePlay, and OnGameOverComplete swaps
	/// gamePlay for gameOver.
	/// </summary>
	public Panel main;
	public Panel help;
	public Panel gamePlay;
	public Panel gameOver;

	public Text mainCoinsText;
	public Text mainGemsText;

	/// <summary>
	/// Start and ToggleControls activate only the root matching model.control; the other three stay
	/// inactive.
	/// </summary>
	public GameObject controlTouchPoint;
    public GameObject controlFloatingJoystick;
    public GameObject controlLeftJoystick;
    public GameObject controlRightJoystick;
	/// <summary>
	/// Options-screen previews: the selected layout gets a white image and a visible background,
	/// and the rest are dimmed to 0.25 alpha.
	/// </summary>
	public Image controlTouchImage;
	public GameObject controlTouchBG;
    public Image controlFloatingImage;
    public GameObject controlFloatingBG;
    public Image controlLeftImage;
    public GameObject controlLeftBG;
    public Image controlRightImage;
    public GameObject controlRightBG;


    public GameObject mainChange;
	public Image mainSkinBase;
	public Image mainSkinStroke;
	public GameObject mainRateButton;

	public Text optionsQuality;
	public Text optionsSound;
	public Text optionsPointer;
	public Text optionsReminders;

	/// <summary>
	/// Each marker stays visible until its didClick flag is set, because the matching visit pays a
	/// one-time coin bonus.
	/// </summary>
	public GameObject optionsCoinsFacebook;
	public GameObject optionsCoinsInstagram;
	public GameObject optionsCoinsTwitter;

	public GameObject endChange;
	public Image endSkinBase;
	public Image endSkinStroke;

	/// <summary>
	/// Both fields mirror model.userName and are rewritten together by UpdateUserName.
	/// </summary>
	public InputField mainmenuNameField;
	public InputField gameoverNameField;

	public Text playerRank;
	public Text playerScore;
	public Text playerPercentage;
	public Text playerBlocks;
	public Text playerKills;
	public Text playerHalo;

	public Text[] leaderNames;
	public Text[] leaderScores;
	public PillIndicator pillIndicator;

	/// <summary>
	/// Number of leaderboard rows filled each dashboard update; rows past the player count are
	/// blanked.
	/// </summary>
	private static readonly int leaderboardCapacity = 5;

	/// <summary>
	/// Held so TerminateContinue can kill the countdown before its OnComplete runs a second
	/// termination.
	/// </summary>
	private Tweener continueTimerTween;
	/// <summary>
	/// Static duration in seconds over which the continue slider runs from 1 to 0 before the
	/// continue is declined.
	/// </summary>
	public static float continueTimerValue = 3.0f;
	public GameObject continuePanel;
	public Slider continueTimer;
	public GameObject continueVideoObject;
	public GameObject continueGemObject;
	public Button continueVideoButton;
	public Button continueGemButton;
	public Text continueGemText;

	public Text gameOverCoinsText;
	public Text gameOverGemsText;
	public Text gameOverMessage;
	public Text lastScore;
	public Text lastPercentage;
	public Text lastBlocks;
	public Text lastKills;
	public Text bestScore;
	public Text bestPercentage;
	public Text bestBlocks;
	public Text bestKills;
	public GameObject gameOverPlayNormal;
	public GameObject gameOverPlayBigger;
	public GameObject gameOverPlayBottom;

	public GameObject gameOverCoinBanner;
	public Text gameOverCoinLabel;
	public GameObject gameOverCoinDoubler;

	public GameObject gameOverGMBanner;
	public Text gameOverGMLabel;
	public GameObject gameOverGachaSpeedup;
	public GameObject gameOverMissionRewardClaim;

	public Text totalScore;
	public Text totalBlocks;
	public Text totalKills;
	public Text totalTime;

	public GameObject missionsRoot;
	public GameObject missionsComplete;
	public Text missionsTitle;
	public Text missionsAward;
	public Text missionsPercentComplete;
	public Image missionsBar;
	/// <summary>
	/// Indexed by each mission's position in the current set.
	/// </summary>
	public Text[] missionsNumber;
	public Image[] missionsCheckmark;
	public Image[] missionsHex;
	public Text[] missionsDesc;
	public GameObject missionsClaimReward;
	public GameObject missionsDoubleReward;

	public Button bonusClaimButton;
	public GameObject bonusGrabButton;
	/// <summary>
	/// Set by OnClaimedBall and cleared by GrabBonus after depositing its coins, so a second grab
	/// pays nothing.
	/// </summary>
	private GachaBall tempGachaBall;

	public GameObject statsShare;
	public GameObject gameOverShare;
	public GameObject gameOverTeaser;

	/// <summary>
	/// When true, UpdateUI and the game-over and mission handlers hide the share buttons, the
	/// teaser, the bigger-start option and the ad doubling offers.
	/// </summary>
	private bool isGated {
		get{ return Singleton<GameManager>.Instance.IsGated(); }
	}

    public PlayerPoolController playerPoolController {
        get { return mapController.playerPoolController; }
    }

    /// <summary>
    /// Last TouchPoint steering direction. Zero means the next touch adopts the player's current
    /// heading; it is reset at game over and when a continue ends.
    /// </summary>
    Vector2 controlDirection = Vector2.zero;

	void Start()
	{
        // Touch controls stay off in the menus; StartGame turns them on for a round.
        InControl.TouchManager.Instance.controlsEnabled = false;
        InControl.TouchManager.Instance.enableControlsOnTouch = false;

		main.Show ();
		gamePlay.Hide ();
	
		// Any quality other than Good is labelled AWESOME, matching the two-way switch in
		// ToggleQuality.
		if (Singleton<GameManager> .Instance.model.deviceQuality == DeviceQualityType.Good)
			optionsQuality.text = "Graphics: GOOD";
		else 
			optionsQuality.text = "Graphics: AWESOME";

        // Applies the saved volume to MasterAudio, because ToggleSound steps from the MasterAudio
        // level rather than from the model.
        DarkTonic.MasterAudio.MasterAudio.MasterVolumeLevel = Singleton<GameManager>.Instance.model.soundPercent;

		// Zero or below shows OFF; otherwise the level is truncated to a whole percent, so 0.75
		// shows 75%.
		if (Singleton<GameManager> .Instance.model.soundPercent <= .0f)
			optionsSound.text = "Sound: OFF";
		else
			optionsSound.text = "Sound: " + (int)(Singleton<GameManager>.Instance.model.soundPercent * 100) + "%";

		if (Singleton<GameManager> .Instance.model.pointer)
			optionsPointer.text = "Pointer: ON";
		else
			optionsPointer.text = "Pointer: OFF";

		if (Singleton<GameManager> .Instance.model.reminders)
			optionsReminders.text = "Reminders: ON";
		else
			optionsReminders.text = "Reminders: OFF";

		// Reset every layout to hidden and dimmed before highlighting the chosen one. If
		// model.control matches none of the four types, all stay hidden. ToggleControls repeats
		// this block.
		controlFloatingJoystick.SetActive (false);
		controlTouchPoint.SetActive (false);
		controlLeftJoystick.SetActive (false);
		controlRightJoystick.SetActive (false);

		controlTouchBG.SetActive (false);
		controlTouchImage.color = new Color(1.0f, 1.0f, 1.0f, 0.25f);
		controlFloatingBG.SetActive (false);
		controlFloatingImage.color = new Color(1.0f, 1.0f, 1.0f, 0.25f);
		controlLeftBG.SetActive (false);
		controlLeftImage.color = new Color(1.0f, 1.0f, 1.0f, 0.25f);
		controlRightBG.SetActive (false);
		controlRightImage.color = new Color(1.0f, 1.0f, 1.0f, 0.25f);

		if (Singleton<GameManager> .Instance.model.control == ControlType.Classical)
        {
            controlFloatingImage.color = Color.white;
            controlFloatingBG.SetActive(true);
			controlFloatingJoystick.SetActive(true);
        }
        else if (Singleton<GameManager>.Instance.model.control == ControlType.TouchPoint)
        {
			controlTouchImage.color = Color.white;
			controlTouchBG.SetActive(true);
			controlTouchPoint.SetActive(true);
        }
        else if (Singleton<GameManager>.Instance.model.control == ControlType.LeftJoystick)
        {
            controlLeftImage.color = Color.white;
            controlLeftBG.SetActive(true);
            controlLeftJoystick.SetActive(true);
        }
        else if (Singleton<GameManager>.Instance.model.control == ControlType.RightJoystick)
        {
            controlRightImage.color = Color.white;
            controlRightBG.SetActive(true);
            controlRightJoystick.SetActive(true);
        }

        // The flag is saved before the help panel opens, so help appears only on the first launch,
        // even if it is closed early.
        if (!Singleton<GameManager>.Instance.model.didViewHelp) {
			Singleton<GameManager>.Instance.model.didViewHelp = true;
			Singleton<GameManager>.Instance.Save ();
			help.Show ();
		}
        
        // Ads are initialised before UpdateUI, which checks ad readiness only in later handlers.
        Singleton<AdsManager>.Instance.InitializeAds();
		UpdateUI();
	}

	void Update()
	{
		// Steering is ignored outside a round, so menu touches never move the player.
		if (!Singleton<GameManager>.Instance.isPlaying)
			return;
		
		// TouchPoint steers toward the first touch, measured from the head's screen position. When
		// controlDirection is still zero, the first touched frame takes the player's current
		// heading instead. Later frames aim at the touch: with the head at (100,100) and the touch
		// at (100,300), the direction is (0,1). Move runs every frame, even with no touch, so the
		// player keeps the last direction.
		if (Singleton<GameManager>.Instance.model.control == ControlType.TouchPoint) {
			if (InControl.TouchManager.TouchCount > 0) {
				var touch = InControl.TouchManager.GetTouch(0);
				Vector3 screenPos = Camera.main.WorldToScreenPoint(playerPoolController.mainPlayer.head.gameObject.transform.position);
				if (controlDirection.magnitude <= 0) {
					controlDirection = playerPoolController.mainPlayer.currentDirection;	
				}else{
					controlDirection = (touch.position - new Vector2(screenPos.x, screenPos.y)).normalized;
				}
			}
			Move (controlDirection);
		} else {
			
	        // The other layouts read InControl's active device; when that device is real and is
	        // not the touch device, touch controls are switched off so the on-screen stick does
	        // not compete with it.
	        var device = InControl.InputManager.ActiveDevice;
	        if (device != InControl.InputDevice.Null && device != InControl.TouchManager.Device)
	        {
	            InControl.TouchManager.ControlsEnabled = false;
	        }
	        var input = new Vector2(device.Direction.X, device.Direction.Y);
	        // The raw stick vector is passed only while pressed; no Move is sent otherwise, so the
	        // player keeps its previous course.
	        if (device.Direction.IsPressed)
	        {
	            Move(input);
	        }
	        else if (device.Direction.WasReleased && Singleton<GameManager>.Instance.model.control == ControlType.Classical)
	        {
	            InControl.TouchManager.Instance.controlsEnabled = false;
	        }
		
		}

	}

	public void Play()
	{
		// A normal start uses radius 1 and begins at once.
		playerPoolController.mainPlayer.initialRadius = 1;
		StartGame();
	}

	public void PlayBigger()
	{
		// Random.Range with int arguments excludes the maximum, so chance is 1 to 10. Radius 3
		// comes up 4 times in 10, 4 comes up 3 times, 5 twice and 6 once.
		var chance = Random.Range(1, 11);
        var initialRadius = 3;
		switch (chance)
		{
			case 1: initialRadius = 3; break;
			case 2: initialRadius = 3; break;
			case 3: initialRadius = 3; break;
            case 4: initialRadius = 3; break;
            case 5: initialRadius = 4; break;
            case 6: initialRadius = 4; break;
            case 7: initialRadius = 4; break;
            case 8: initialRadius = 5; break;
            case 9: initialRadius = 5; break;
            case 10: initialRadius = 6; break;
            default: initialRadius = 3; break;
        }
        playerPoolController.mainPlayer.initialRadius = initialRadius;

        // The game does not start here; StartGame runs only when GameManager raises
        // onRewardedVideoPlay.
        Singleton<AdsManager>.Instance.ShowRewardedVideo(AdEventType.StartBigger);
	}

	void StartGame()
	{
		main.Hide ();
		gameOver.Hide ();
		gamePlay.Show ();
		// Hides any pill indicator left over from the previous round.
		pillIndicator.gameObject.SetActive (false);
	
		// GameManager starts the round before touch controls are enabled, so the first touch
		// already lands in a running game.
		Singleton<GameManager>.Instance.Play();
        InControl.TouchManager.Instance.controlsEnabled = true;
        InControl.TouchManager.Instance.enableControlsOnTouch = true;
	}
	
	/// <summary>
	/// Called from Start, from onUpdateUI, after social bonuses, after a mission claim and at game
	/// over.
	/// </summary>
	public void UpdateUI()
	{
		optionsCoinsFacebook.SetActive(!Singleton<GameManager>.Instance.model.didClickFacebook);
		optionsCoinsInstagram.SetActive(!Singleton<GameManager>.Instance.model.didClickInstagram);
		optionsCoinsTwitter.SetActive(!Singleton<GameManager>.Instance.model.didClickTwitter);

		UpdateStats();
		UpdateUserName();
		UpdateAvatar();
		UpdateMissions();

		if (isGated) {
			statsShare.SetActive (false);
			gameOverShare.SetActive (false);
			gameOverTeaser.SetActive (false);
		} else {
			statsShare.SetActive (true);
			gameOverShare.SetActive (true);
			gameOverTeaser.SetActive (true);
		}

		mainCoinsText.text = Singleton<GameManager>.Instance.model.coins.ToString();
		mainGemsText.text = Singleton<GameManager>.Instance.model.gems.ToString();
		gameOverCoinsText.text = Singleton<GameManager>.Instance.model.coins.ToString();
		gameOverGemsText.text = Singleton<GameManager>.Instance.model.gems.ToString();
		
		// didChange only ever hides the prompts here; nothing in this method shows them again.
		if (Singleton<GameManager> .Instance.model.didChange)
		{
			mainChange.SetActive(false);
			endChange.SetActive(false);
		}

		if (isGated)
		{
			gameOverPlayNormal.SetActive(true);
			gameOverPlayBigger.SetActive(false);
			gameOverPlayBottom.SetActive(false);
		}
		else
		{
			gameOverPlayNormal.SetActive(false);
			gameOverPlayBigger.SetActive(true);
			gameOverPlayBottom.SetActive(true);
		}
		
	}
	
	void UpdateStats()
	{
		totalScore.text = Singleton<GameManager>.Instance.model.totalScore.ToString();
		totalBlocks.text = Singleton<GameManager>.Instance.model.totalBlocks.ToString();
		totalKills.text = Singleton<GameManager>.Instance.model.totalKills.ToString();
		// totalSeconds is truncated to whole seconds and shown as minutes to one decimal, so 150
		// seconds shows 2.5.
		var secSpan = new System.TimeSpan(0, 0, (int)Singleton<GameManager> .Instance.model.totalSeconds);
		totalTime.text = secSpan.TotalMinutes.ToString ("0.0");
	}

	void UpdateUserName()
	{
		mainmenuNameField.text = Singleton<GameManager>.Instance.model.userName;
		gameoverNameField.text = Singleton<GameManager>.Instance.model.userName;
	}
	
	void UpdateAvatar()
	{
		mainSkinStroke.color = ColorDataConst.ColorForType(Singleton<GameManager>.Instance.model.color);
		endSkinStroke.color = ColorDataConst.ColorForType(Singleton<GameManager>.Instance.model.color);
		
		// The default skin is tinted with the player colour raised by 0.1 in each channel. Other
		// skins are drawn in white so the sprite keeps its own colours, and only the stroke
		// carries the player colour.
		if (Singleton<GameManager> .Instance.model.skinName .Equals(SpriteManager.DEFAULT_SKIN_NAME))
		{
			mainSkinBase.color = ColorDataConst.ColorForType(Singleton<GameManager>.Instance.model.color) + new Color(0.10f, 0.10f, 0.10f, 1.0f);
			endSkinBase.color = ColorDataConst.ColorForType(Singleton<GameManager>.Instance.model.color) + new Color(0.10f, 0.10f, 0.10f, 1.0f);

			Sprite sprite = Singleton<SpriteManager> .Instance.GetSkinSprite(SpriteManager.DEFAULT_SKIN_NAME);
			mainSkinBase.sprite = sprite;
			endSkinBase.sprite = sprite;
		}
		else
		{
			mainSkinBase.color = Color.white;
			endSkinBase.color = Color.white;

			Sprite sprite = Singleton<SpriteManager> .Instance.GetSkinSprite(Singleton<GameManager>.Instance.model.skinName);
			mainSkinBase.sprite = sprite;
			endSkinBase.sprite = sprite;
		}
	}

	void UpdateMissions()
	{
		var currMissionSet = MissionFactory.GetCurrentMissionSet();

		// A null set means there are no sets left, so the completion view replaces the mission
		// list.
		if (currMissionSet == null) {
			missionsRoot.SetActive (false);
			missionsComplete.SetActive (true);
		} else {
			missionsRoot.SetActive (true);
			missionsComplete.SetActive (false);

			// Set indexes are zero-based, so index 0 is shown as Mission Set #1.
			missionsTitle.text = "Mission Set #" + (currMissionSet.index + 1);
			missionsAward.text = "" + currMissionSet.reward;

			var numComplete = 0;

			var missions = currMissionSet.missions.ToList();
			// Completed missions show a checkmark and the completed hex colour in place of their
			// number; pending ones show the number on the pending colour.
			for (int i = 0; i < missions.Count(); i++) {
				missionsDesc [i].text = missions [i].description;
				if (missions [i].completed) {
					numComplete++;
					missionsCheckmark [i].gameObject.SetActive (true);
					missionsNumber [i].gameObject.SetActive (false);
					missionsHex[i].color = new Color (54.0f / 255.0f, 204.0f / 255.0f, 46.0f / 255.0f);
				} else {
					missionsCheckmark [i].gameObject.SetActive (false);
					missionsNumber [i].gameObject.SetActive (true);
					missionsHex[i].color = new Color (34.0f/255.0f, 34.0f/255.0f, 34.0f/255.0f);
				}
			}

			// With 2 of 3 missions done, percent is 0.667, so the bar is two-thirds full and the
			// text reads 66.7% Complete.
			var percent = ((float)numComplete) / ((float)currMissionSet.missions.Count());
			missionsBar.fillAmount = percent;
			missionsPercentComplete.text = (100 * percent).ToString("N1") + "% Complete";

			// The claim button follows the set's own completed flag, not numComplete.
			if (currMissionSet.completed)
				missionsClaimReward.SetActive (true);
			else
				missionsClaimReward.SetActive (false);
		}

	}
	
	public void Move(Vector2 direction)
	{
		// Update already checks isPlaying, but this public entry point can also be reached from UI
		// or other callers, so it repeats the check.
		if (Singleton<GameManager>.Instance.isPlaying)
			Singleton<InputManager>.Instance.Move(direction);
	}

	public void DisableChange()
	{
		// The flag is saved before the prompts are hidden, so they stay hidden on later launches
		// through UpdateUI.
		Singleton<GameManager>.Instance.model.didChange = true;
		Singleton<GameManager>.Instance.Save();
		
		mainChange.SetActive(false);
		endChange.SetActive(false);
	}

	public void SetUserName(InputField field)
	{
		// Takes the text from whichever field was edited, saves it, then copies it into both
		// fields.
		Singleton<GameManager>.Instance.model.userName = field.text;
		Singleton<GameManager>.Instance.Save();
		UpdateUserName();
	}

	public void ToggleControls(int controlValue)
	{
		// The UI passes the ControlType's integer value, so button arguments must match the enum's
		// values. The choice is saved before the previews are redrawn.
		var control = (ControlType)controlValue;
		Singleton<GameManager>.Instance.model.control = control;
		Singleton<GameManager>.Instance.Save();

		controlFloatingJoystick.SetActive (false);
		controlTouchPoint.SetActive (false);
		controlLeftJoystick.SetActive (false);
		controlRightJoystick.SetActive (false);

		controlTouchBG.SetActive (false);
		controlTouchImage.color = new Color(1.0f, 1.0f, 1.0f, 0.25f);
		controlFloatingBG.SetActive (false);
		controlFloatingImage.color = new Color(1.0f, 1.0f, 1.0f, 0.25f);
		controlLeftBG.SetActive (false);
		controlLeftImage.color = new Color(1.0f, 1.0f, 1.0f, 0.25f);
		controlRightBG.SetActive (false);
		controlRightImage.color = new Color(1.0f, 1.0f, 1.0f, 0.25f);

		if (Singleton<GameManager> .Instance.model.control == ControlType.Classical)
        {
            controlFloatingImage.color = Color.white;
            controlFloatingBG.SetActive(true);
			controlFloatingJoystick.SetActive(true);
        }
        else if (Singleton<GameManager>.Instance.model.control == ControlType.TouchPoint)
        {
			controlTouchImage.color = Color.white;
			controlTouchBG.SetActive(true);
			controlTouchPoint.SetActive(true);
        }
        else if (Singleton<GameManager>.Instance.model.control == ControlType.LeftJoystick)
        {
            controlLeftImage.color = Color.white;
            controlLeftBG.SetActive(true);
            controlLeftJoystick.SetActive(true);
        }
        else if (Singleton<GameManager>.Instance.model.control == ControlType.RightJoystick)
        {
            controlRightImage.color = Color.white;
            controlRightBG.SetActive(true);
            controlRightJoystick.SetActive(true);
        }
    }
	
	public void ToggleQuality()
	{
		// Switches between the two quality levels, treating anything other than Good as Awesome,
		// then applies the new level and saves it.
		if (Singleton<GameManager> .Instance.model.deviceQuality == DeviceQualityType.Good) {
			Singleton<GameManager> .Instance.model.deviceQuality = DeviceQualityType.Awesome;
			optionsQuality.text = "Graphics: AWESOME";
		} else {
			Singleton<GameManager> .Instance.model.deviceQuality = DeviceQualityType.Good;
			optionsQuality.text = "Graphics: GOOD";
		}

		QualityManager.SetQuality (Singleton<GameManager>.Instance.model.deviceQuality);
		Singleton<GameManager>.Instance.Save();
	}

	public void ToggleSound()
	{
        // Cycles the level up in 0.25 steps: 0, 25, 50, 75, 100%, then back to OFF. From 0.75 the
        // next press gives 1.0 and shows 100%, and the press after that gives 0 and shows OFF.
        if (DarkTonic.MasterAudio.MasterAudio.MasterVolumeLevel >= 1.0f) {
            DarkTonic.MasterAudio.MasterAudio.MasterVolumeLevel = 0.0f;
			optionsSound.text = "Sound: OFF";
		} else {
            DarkTonic.MasterAudio.MasterAudio.MasterVolumeLevel += 0.25f;
            optionsSound.text = "Sound: " + (int) (DarkTonic.MasterAudio.MasterAudio.MasterVolumeLevel * 100) + "%";
		}
		
		// The model stores whatever MasterAudio now holds, so the saved value and the playing
		// volume match.
		Singleton<GameManager>.Instance.model.soundPercent = DarkTonic.MasterAudio.MasterAudio.MasterVolumeLevel;
		Singleton<GameManager>.Instance.Save();
	}

	public void TogglePointer()
	{
		// Flips the flag, updates the label and saves.
		if (Singleton<GameManager> .Instance.model.pointer == true) {
			Singleton<GameManager>.Instance.model.pointer = false;
			optionsPointer.text = "Pointer: OFF";
		} else {
			Singleton<GameManager>.Instance.model.pointer = true;
			optionsPointer.text = "Pointer: ON";
		}
		
		Singleton<GameManager>.Instance.Save();
	}

	public void ToggleReminders()
	{
		if (Singleton<GameManager> .Instance.model.reminders == true) {
			Singleton<GameManager>.Instance.model.reminders = false;
			optionsReminders.text = "Reminders: OFF";
		} else {
			Singleton<GameManager>.Instance.model.reminders = true;
			optionsReminders.text = "Reminders: ON";
		}
		
		Singleton<GameManager>.Instance.Save();
	}

	public void Share()
	{
		// Each share entry point logs a social-share analytics event with its share type, then
		// hands off to ShareManager.
		AnalyticsEvent.SocialShare(ShareType.None, SocialNetwork.None);
		
		Singleton<ShareManager>.Instance.Share();
	}

	public void ShareStats()
	{
		AnalyticsEvent.SocialShare(ShareType.TextOnly, SocialNetwork.None);

		Singleton<ShareManager>.Instance.ShareStats();
	}
	
	public void ShareAvatar()
	{
		AnalyticsEvent.SocialShare(ShareType.Image, SocialNetwork.None);

		Singleton<ShareManager>.Instance.ShareAvatar();
	}

	public void ShareMap()
	{
		AnalyticsEvent.SocialShare(ShareType.Image, SocialNetwork.None);
        
        Singleton<ShareManager>.Instance.ShareMap();
    }

	public void Facebook()
	{
		// The first visit deposits 50 coins and logs the expected balance, read before the deposit
		// as coins plus 50. It then sets and saves the flag, and UpdateUI hides the bonus marker.
		// The page opens on every call, rewarded or not.
		if (Singleton<GameManager>.Instance.model.didClickFacebook == false)
		{
			AnalyticsEvent.CurrencyAcquired("coins", AcquisitionType.Soft, AcquisitionSource.Promotion, 50.0f, Singleton<GameManager>.Instance.model.coins + 50);
			Singleton<GameManager>.Instance.DepositCoins(50, 0f, "default");
			
			Singleton<GameManager>.Instance.model.didClickFacebook = true;
			Singleton<GameManager>.Instance.Save();
			
			UpdateUI();
		}

		Application.OpenURL("http://www.facebook.com/examplegamepage");
	}

	public void Instagram()
	{
		// Same one-time 50-coin bonus as the other social links, tracked by its own flag.
		if (Singleton<GameManager>.Instance.model.didClickInstagram == false)
		{
			AnalyticsEvent.CurrencyAcquired("coins", AcquisitionType.Soft, AcquisitionSource.Promotion, 50.0f, Singleton<GameManager>.Instance.model.coins + 50);
			Singleton<GameManager>.Instance.DepositCoins(50, 0f, "default");
			
			Singleton<GameManager>.Instance.model.didClickInstagram = true;
			Singleton<GameManager>.Instance.Save();
			
			UpdateUI();
		}
		
		Application.OpenURL("http://www.instagram.com/examplegamepage");
	}

	public void Twitter()
	{
		// Same one-time 50-coin bonus as the other social links, tracked by its own flag.
		if (Singleton<GameManager>.Instance.model.didClickTwitter == false)
		{
			AnalyticsEvent.CurrencyAcquired("coins", AcquisitionType.Soft, AcquisitionSource.Promotion, 50.0f, Singleton<GameManager>.Instance.model.coins + 50);
			Singleton<GameManager>.Instance.DepositCoins(50, 0f, "default");
			
			Singleton<GameManager>.Instance.model.didClickTwitter = true;
			Singleton<GameManager>.Instance.Save();
			
			UpdateUI();
		}
		
		Application.OpenURL("http://www.twitter.com/examplegamepage");
	}

	public void Youtube()
	{
		Application.OpenURL("http://www.game.example/videos");
	}

	public void Review()
	{
		// The rating flag is saved before the store opens.
		Singleton<GameManager>.Instance.model.didShowRatingPopup=true;
		Singleton<GameManager>.Instance.Save();
		Singleton<RatingManager>.Instance.OpenStore();
	}

	public void OpenBonus()
	{
		Singleton<ReminderManager>.Instance.ReminderPopup();

		gachaController.Show();
		// The claim button starts disabled; OnClaimReadyUpdate enables it when the gacha
		// controller reports a ball ready.
		bonusClaimButton.interactable = false;
	}

	public void CloseBonus()
	{
		gachaController.Hide();
	}

	public void GrabBonus()
	{
		// Hides the grab button and the ball first, then pays the stored ball's coins once and
		// clears it.
		bonusGrabButton.SetActive(false);
		gachaController.HideClaimedBall();
		
		if (tempGachaBall != null)
		{
			Singleton<GameManager>.Instance.DepositCoins(tempGachaBall.coins, 0f, "gacha");
			tempGachaBall = null;
		}
	}

	public void DoubleGameOverCoins()
	{
		// The doubler is hidden only when ShowRewardedVideo returns true; otherwise it stays
		// visible so the player can try again.
		if (Singleton<AdsManager>.Instance.ShowRewardedVideo(AdEventType.EndDouble))
		{
			gameOverCoinDoubler.SetActive(false);
		}
	}

	public void SkipMission(int missionNum)
	{
		// The player is asked to confirm only when they can afford the skip. Coins are spent
		// inside the Yes callback, so declining costs nothing.
		if (Singleton<GameManager>.Instance.model.coins < GameSettings.skipMissionCost) {
			(new Alert (string.Empty, "You don't have enough coins!")).SetPositiveButton ("Ok", () => {}).Show ();
		} else {
			(new Alert("Skip Mission?", "Do you want to skip this mission for " + GameSettings.skipMissionCost + " coins?"))
				.SetPositiveButton("Yes", () => {
					Singleton<GameManager>.Instance.SpendCoins(GameSettings.skipMissionCost, "mission_skip");
					
					// missionNum is cast straight to MissionId and looked up in the current set's
					// missionData, so the button argument must be a key of that set.
					var missionId = (MissionId)missionNum;
					var mission = MissionFactory.GetCurrentMissionSet().missionData[missionId];
					mission.ForceComplete();
					
					AnalyticsManager.LogEvent("SkipMission", new Dictionary<string, object>{
						{"Id", mission.id},
						{"SetId", mission.setId},
						{"Type", mission.type},
						{"Variance", mission.variance}
					});
					
					UpdateMissions();
				}).SetNegativeButton("No Thanks", () => { }).Show();
		}
	}
    
    public void ClaimMissionReward()
    {
		// Claim returns the reward amount, which is deposited, logged and stored as
		// lastMissionReward for a later ad doubling.
		var reward = MissionFactory.GetCurrentMissionSet().Claim();
		
		AnalyticsEvent.CurrencyAcquired("coins", AcquisitionType.Soft, AcquisitionSource.Earned, reward, Singleton<GameManager>.Instance.model.coins + reward);
		Singleton<GameManager>.Instance.DepositCoins(reward, 0f, "missionset");
		Singleton<GameManager>.Instance.lastMissionReward = reward;
		missionsDoubleReward.SetActive(true); // default value has to be true for the animation to run
		// The double-reward button stays only when not gated and a MissionDouble video is ready.
		if (isGated || !Singleton<AdsManager>.Instance.IsRewardedReady(AdEventType.MissionDouble))
		{
			missionsDoubleReward.SetActive(false);
		}
		else 
		{
			missionsDoubleReward.SetActive(true);	
		}
		
		// The set returned after claiming is logged as started, unless it is null.
		var nextMissionSet = MissionFactory.GetCurrentMissionSet();
		if (nextMissionSet != null) {
			AnalyticsManager.LogEvent("MissionSetStarted", new Dictionary<string, string>{
				{"SetId", nextMissionSet.setId.ToString()}
			});
		}
		
		UpdateUI();
	}

    public void DoubleMissionReward()
    {
        // Hidden only when the rewarded video actually starts showing.
        if (Singleton<AdsManager>.Instance.ShowRewardedVideo(AdEventType.MissionDouble)) {
			missionsDoubleReward.SetActive(false);
		}
			
			
    }

	void TerminateContinue(bool willContinue)
	{
		continuePanel.SetActive (false);
		// Killing the tween stops its OnComplete from calling TerminateContinue(false) after a
		// player's choice. Nulling it marks that no countdown is running.
		continueTimerTween.Kill ();
		continueTimerTween = null;
		GameManager.OnTerminateContinue (willContinue);
	}

	public void TerminateContinueWithVideo()
	{
		// A video continue is recorded through showContinueVideo and counts toward numContinues,
		// which removes the video option from later pauses.
		Singleton<GameManager>.Instance.showContinueVideo = true;
		Singleton<GameManager>.Instance.numContinues += 1;
		Singleton<GameManager>.Instance.Save ();
		TerminateContinue (true);
	}

	public void TerminateContinueWithGems()
	{
		// The cost is read at the current numContinues before the increment, so the first gem
		// continue costs continueCost[0] and the second costs continueCost[1]. OnTerminatePause
		// disables this button when gems are short.
		Singleton<GameManager>.Instance.model.gems -= GameSettings.continueCost[Singleton<GameManager>.Instance.numContinues];
		Singleton<GameManager>.Instance.numContinues += 1;
		Singleton<GameManager>.Instance.Save ();
		TerminateContinue (true);
	}

	public void ReadNews()
	{
		// Stores the latest news date as read, so later checks can compare against it.
		Singleton<GameManager>.Instance.model.lastNewsRead = Singleton<ConfigManager>.Instance.GetLatestNewsDate();
		Singleton<GameManager>.Instance.Save();
	}

	void OnGameOverComplete()
	{
		// Turns touch off and clears the steering so the next round starts from the player's
		// heading.
		InControl.TouchManager.Instance.controlsEnabled = false;
		InControl.TouchManager.Instance.enableControlsOnTouch = false;
		controlDirection = Vector2.zero;
		
		gameOverMessage.text = Singleton<GameManager>.Instance.lastGameMessage;
		lastScore.text = Singleton<GameManager>.Instance.model.lastScore.ToString();
		lastPercentage.text = Singleton<GameManager>.Instance.model.lastPercentage.ToString("0.0") + "%";
		lastBlocks.text = Singleton<GameManager>.Instance.model.lastBlocks.ToString();
		lastKills.text = Singleton<GameManager>.Instance.model.lastKills.ToString();
		bestScore.text = Singleton<GameManager>.Instance.model.bestScore.ToString();
		bestPercentage.text = Singleton<GameManager>.Instance.model.bestPercentage.ToString("0.0") + "%";
		bestBlocks.text = Singleton<GameManager>.Instance.model.bestBlocks.ToString();
		bestKills.text = Singleton<GameManager>.Instance.model.bestKills.ToString();
		UpdateStats();
		gamePlay.Hide();
		gameOver.Show();

		// coins
		if (Singleton<GameManager>.Instance.lastCoinsAcquired > 0)
		{
			gameOverCoinBanner.SetActive(true);
			if (isGated)
				gameOverCoinDoubler.SetActive(false);
			else
				gameOverCoinDoubler.SetActive(true);
			
			gameOverCoinLabel.text = "+" + Singleton<GameManager>.Instance.lastCoinsAcquired;

			AnalyticsEvent.CurrencyAcquired("coins", AcquisitionType.Soft, AcquisitionSource.Earned, Singleton<GameManager>.Instance.lastCoinsAcquired, Singleton<GameManager>.Instance.model.coins + Singleton<GameManager>.Instance.lastCoinsAcquired);
			Singleton<GameManager>.Instance.DepositCoins(Singleton<GameManager>.Instance.lastCoinsAcquired, 1.0f, "game_end");
		}
		else
		{
			gameOverCoinBanner.SetActive(false);
		}

		// gm
		gameOverGMBanner.SetActive(false);
		gameOverMissionRewardClaim.SetActive(false);
		gameOverGachaSpeedup.SetActive(false);

		var currentMissionSet = MissionFactory.GetCurrentMissionSet();
		if (currentMissionSet != null && currentMissionSet.completed)
		{
			gameOverGMLabel.text = "Mission Set Complete";
			gameOverGMBanner.SetActive(true);
			gameOverMissionRewardClaim.SetActive(true);
		}
		
		// Runs last so the coin counters include the deposit made above.
		UpdateUI();
	}
	
	void OnUpdateDashboard()
	{
		var mainPlayer = playerPoolController.mainPlayer;

		playerScore.text = mainPlayer.score.ToString();
		playerPercentage.text = mainPlayer.percentage.ToString("0.0");
		playerBlocks.text = mainPlayer.blocks.ToString();
		playerKills.text = mainPlayer.kills.ToString();
		
		// leaderboard
		var orderedPlayers = playerPoolController.allPlayers.OrderByDescending(p => p.score)
			.Select((p, index) => new { player = p, index = index }).ToArray();
		
		// ElementAtOrDefault returns null past the end, so with 3 players rows 4 and 5 are
		// blanked.
		for (var i = 0; i < leaderboardCapacity; i++)
		{
			var pair = orderedPlayers.ElementAtOrDefault(i);
			if (pair == null)
			{
				leaderNames[i].text = string.Empty;
				leaderNames[i].color = Color.white;
				leaderScores[i].text = string.Empty;
			}
			else
			{
				leaderNames[i].text = (i + 1) + ". " + pair.player.leaderboardName;
				leaderNames[i].color = pair.player.playerColor;
				leaderScores[i].text = pair.player.score.ToString();
			}
		}
		
		// player
		var mainEntry = orderedPlayers.Where(entry => entry.player.isMainPlayer).FirstOrDefault();
		
		if (mainEntry != null)
		{
			mainEntry.player.leaderboardPlace = mainEntry.index + 1;
			playerRank.text = "#" + (mainEntry.index + 1) + " of " + orderedPlayers.Length;
		}
	}
	
	void OnRewardedVideoPlay()
	{
		StartGame();
	}

	void OnShowPlayerHalo(int value = -1)
	{
		// A non-negative value shows blocks gained; the default of -1 shows a kill.
		if (value >= 0) {
			playerHalo.text = "+" + value.ToString () + " blocks";
		} else {
			playerHalo.text = "+1 kill";
		}

		playerHalo.gameObject.SetActive(true);
		var rectTransform = playerHalo.gameObject.GetComponent<RectTransform>();
		rectTransform.anchoredPosition = new Vector2(0, 0);
		// Stops tweens still running on the rect transform from an earlier halo, so rapid halos do
		// not stack their movement.
		rectTransform.DOKill(true);
		
		// The halo becomes fully opaque at once, fades out over 0.75 s after 0.25 s, rises 100
		// units over 1 s, and is deactivated when the rise ends.
		playerHalo.DOFade(1.0f, 0.0f);
		playerHalo.DOFade(0.0f, 0.75f).SetDelay(0.25f);
        rectTransform.DOAnchorPos(new Vector2(0, 100.0f), 1.0f).OnComplete(() => {
			playerHalo.gameObject.SetActive(false);
		});
	}
	
	void OnPillStart(Pill pill)
	{
		// The indicator is visible only between onPillStart and onPillEnd.
		pillIndicator.gameObject.SetActive(true);
		pillIndicator.Run(pill);
	}
	
	void OnPillEnd(Pill pill)
	{
		pillIndicator.gameObject.SetActive(false);
	}
	
	void OnTerminatePause()
	{
		// The gem option can be pressed only when gems cover the cost for the current continue
		// count.
		if (Singleton<GameManager>.Instance.model.gems < GameSettings.continueCost[Singleton<GameManager>.Instance.numContinues]) {
			continueGemButton.interactable = false;
		} else {
			continueGemButton.interactable = true;
		}


        // After any continue, the video option is hidden and the gem button is centred at x 0. On
        // the first pause, the gem button moves to x 155 beside the video option if an EndContinue
        // video is ready, and is centred otherwise.
        if (Singleton<GameManager>.Instance.numContinues > 0) {
            var rectTransform = continueGemObject.GetComponent<RectTransform>();
			if (rectTransform) {
				rectTransform.anchoredPosition = new Vector2 (0, rectTransform.anchoredPosition.y);
			}
            continueVideoObject.SetActive (false);
        } else {
            var rectTransform = continueGemObject.GetComponent<RectTransform>();
			if (rectTransform) {
				rectTransform.anchoredPosition = new Vector2 (155, rectTransform.anchoredPosition.y);
			}
            if ( Singleton<AdsManager>.Instance.IsRewardedReady(AdEventType.EndContinue) ) {
                continueVideoObject.SetActive (true);
            } else {
				if (rectTransform) {
					rectTransform.anchoredPosition = new Vector2 (0, rectTransform.anchoredPosition.y);
				}
                continueVideoObject.SetActive (false);
            }
        }
		
		continueGemText.text = GameSettings.continueCost[Singleton<GameManager>.Instance.numContinues].ToString();
		continuePanel.SetActive (true);
		// The slider runs from full to empty over continueTimerValue seconds; if no choice is made
		// first, the continue is declined through TerminateContinue(false).
		continueTimer.value = 1.0f;
		continueTimerTween = continueTimer.DOValue (0.0f, continueTimerValue).OnComplete(() => {
			TerminateContinue(false);
		});
	}
	
	void OnTerminateContinue(bool willContinue)
	{
		// Clears steering so a resumed TouchPoint round first adopts the player's current heading.
		controlDirection = Vector2.zero;
	}

	void OnMissionComplete(Mission mission)
	{
		UpdateMissions ();
	}

	void OnMissionSetComplete(MissionSet missionSet)
	{
		// Logs the id of the set MissionFactory reports as current, not the id of the set passed
		// in.
		AnalyticsManager.LogEvent("MissionSetCompleted", new Dictionary<string, string>{
			{"SetId", MissionFactory.GetCurrentMissionSet().setId.ToString()}
		});
		
		UpdateMissions ();
	}

	void OnClaimedBall(GachaBall gachaBall)
	{
        // Keeps the claimed ball until GrabBonus pays it out.
        bonusGrabButton.SetActive (true);
		tempGachaBall = gachaBall;
	}

	void OnClaimReadyUpdate(bool ready)
	{
		CustomDebug.Log ("Claim ready = " + ready, null);
		bonusClaimButton.interactable = ready;
	}
	void OnEnable()
	{
		// Each subscription here is removed in OnDisable, so a disabled controller gets no events
		// and is not subscribed twice when re-enabled.
		GameManager.onGameOverComplete += OnGameOverComplete;
		GameManager.onUpdateUI += UpdateUI;
		GameManager.onUpdateDashboard += OnUpdateDashboard;
		GameManager.onUpdateAvatar += UpdateAvatar;
		GameManager.onRewardedVideoPlay += OnRewardedVideoPlay;
		GameManager.onShowPlayerHalo += OnShowPlayerHalo;
		GameManager.onPillStart += OnPillStart;
		GameManager.onPillEnd += OnPillEnd;
		GameManager.onTerminatePause += OnTerminatePause;
		GameManager.onTerminateContinue += OnTerminateContinue;
		MissionFactory.onMissionComplete += OnMissionComplete;
		MissionFactory.onMissionSetComplete += OnMissionSetComplete;
		gachaController.onClaimedBall += OnClaimedBall;
		gachaController.onClaimReadyUpdate += OnClaimReadyUpdate;
	}
	
	void OnDisable()
	{
		GameManager.onGameOverComplete -= OnGameOverComplete;
		GameManager.onUpdateUI -= UpdateUI;
		GameManager.onUpdateDashboard -= OnUpdateDashboard;
		GameManager.onUpdateAvatar -= UpdateAvatar;
		GameManager.onRewardedVideoPlay -= OnRewardedVideoPlay;
		GameManager.onShowPlayerHalo -= OnShowPlayerHalo;
		GameManager.onPillStart -= OnPillStart;
		GameManager.onPillEnd -= OnPillEnd;
		GameManager.onTerminatePause -= OnTerminatePause;
		GameManager.onTerminateContinue -= OnTerminateContinue;
		MissionFactory.onMissionComplete -= OnMissionComplete;
		MissionFactory.onMissionSetComplete -= OnMissionSetComplete;
		gachaController.onClaimedBall -= OnClaimedBall;
		gachaController.onClaimReadyUpdate -= OnClaimReadyUpdate;
	}
}
