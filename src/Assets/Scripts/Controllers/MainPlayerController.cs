/*
 * Specializes the shared player controller for the locally controlled player, turning base-class
 * hooks (score, kills, captures, leaderboard place, win) into public callbacks that other code can
 * attach to. Score changes are also saved through GameManager. Initiate must run before
 * SubscribeKillsWithinTime or killsWithinTime, since it is what fetches the KillsWithinTimeFSM
 * component. On death, controls are disabled and the player enters Limbo. Depending on blocks
 * owned, the game then either pauses to offer a continue or resolves straight to no continue, and
 * OnTerminateContinue respawns at a random homebase cell or finishes the kill. Terminated_Enter
 * saves session stats and converts the round into coins.
 */
using UnityEngine;
using System.Collections.Generic;

using System;
using Gamelogic.Grids;

using DG.Tweening;


public class MainPlayerController : PlayerController {

  KillsWithinTimeFSM killsWithinTimeFSM;

  /// <summary>
  /// Every callback starts as an empty lambda, so invoking it never needs a null check and
  /// listeners are combined with +=.
  /// </summary>
  public Action<MainPlayerController>  onBlocksCaptured = a => { };

  public Action<MainPlayerController>  onHomebaseIncrease = a => { };

  public Action<MainPlayerController>  onKillsUpdate = a => { };

  public Action<MainPlayerController>  onKillsOutsideUpdate = a => { };

  public Action<MainPlayerController>  onKillsInsideUpdate = a => { };

  public Action<MainPlayerController>  onKillsWithinTime = a => { };

  public Action<MainPlayerController>  onScoreUpdate = a => { };

  public Action<MainPlayerController>  onOutsideUpdate = a => { };

  public Action<MainPlayerController>  onPillAcquired = a => { };

  public Action<MainPlayerController> onLeaderboardPlacementUpdate = a => { };

  public Action<MainPlayerController> onLeaderboardFirstUpdate = a => { };

  public Action<MainPlayerController> onWin = a => { };

  public Action<MainPlayerController> onEnemyBlocksCaptured = a => { };

  public Action<MainPlayerController> onKillsByOccupation = a => { };

  public override bool isMainPlayer { get { return true; } }

  public override PlayerController.Type type { get { return PlayerController.Type.Main; } }

  public override int minimumHexDistance { get { return minimumHexBetweenMainPlayer; } }

  public override string baseName
  {
    get
    {
      // The name is cached after the first read from the model; while the cache is null or empty,
      // every read fetches it again.
      if(_baseName.IsNullOrEmpty())
      {
        _baseName = GameManager.Instance.model.baseName;
      }
      return _baseName;
    }
  }

  protected override void OnScoreUpdate()
  {
    base.OnScoreUpdate();
    // Stats are persisted on every score change, not only when the game ends.
    GameManager.Instance.SaveStats(score, percentage, blocks, kills);
    onScoreUpdate(this);
  }

  protected override void OnKillsUpdate()
  {
    base.OnKillsUpdate();
    GameManager.Instance.ShowPlayerHalo(-1);
    onKillsUpdate(this);
    // Stays null until Initiate has looked up the component.
    if(killsWithinTimeFSM != null)
    {
      killsWithinTimeFSM.OnKill();
    }
  }

  protected override void OnKillsOutsideUpdate()
  {
    base.OnKillsOutsideUpdate();
    onKillsOutsideUpdate(this);
  }

  protected override void OnKillsInsideUpdate()
  {
    base.OnKillsInsideUpdate();
    onKillsInsideUpdate(this);
  }

  protected override void OnUpdateAvatar()
  {
    playerColorType = GameManager.Instance.model.color;
  }

  public override void Outside_Update()
  {
    base.Outside_Update();

    onOutsideUpdate(this);
  }

  protected override void OnPillAcquired()
  {
    onPillAcquired(this);
  }

  protected override void OnLeaderboardPlacementUpdate()
  {
    onLeaderboardPlacementUpdate(this);
    // Reaching first place raises the first-place callback as well, after the general placement
    // callback.
    if(leaderboardPlace == 1)
    {
      OnLeaderboardFirstUpdate();
    }
  }

  void OnLeaderboardFirstUpdate()
  {
    onLeaderboardFirstUpdate(this);
  }

  public override void Won()
  {
    // Listeners are told of the win before base.Won runs.
    onWin(this);
    base.Won();
  }

  public int blocksCaptured { get; private set; }

  protected override void OnBlocksCaptured(int blocks)
  {
    // Overwritten with the latest capture count rather than summed, unlike enemyBlocksCaptured and
    // killsByOccupation.
    blocksCaptured = blocks;
    onBlocksCaptured(this);
    base.OnBlocksCaptured(blocks);
  }

  void OnHomebaseIncrease(Homebase homebase)
  {
    onHomebaseIncrease(this);
  }

  void OnKillsWithinTime()
  {
    CustomDebug.Log("OnKillsWithinTime: " + killsWithinTime);
    onKillsWithinTime(this);
  }

  /// <summary>
  /// Reads through the FSM, so it requires Initiate to have found the component.
  /// </summary>
  public int killsWithinTime { get { return killsWithinTimeFSM.killsWithinTime; } }

  public void SubscribeKillsWithinTime(Action<MainPlayerController> onEventCheck)
  {
    // The FSM is started before it is hooked; UnsubscribeKillsWithinTime undoes these steps in
    // reverse order.
    killsWithinTimeFSM.Initiate();
    killsWithinTimeFSM.onKillWithinTime += OnKillsWithinTime;
    onKillsWithinTime += onEventCheck;
  }

  public void UnsubscribeKillsWithinTime(Action<MainPlayerController> onEventCheck)
  {
    onKillsWithinTime -= onEventCheck;
    killsWithinTimeFSM.onKillWithinTime -= OnKillsWithinTime;
    killsWithinTimeFSM.Unsubscribe();
  }

  public int enemyBlocksCaptured { get; private set; }

  void OnEnemyBlocksCaptured(int count)
  {
    enemyBlocksCaptured += count;
    onEnemyBlocksCaptured(this);
  }

  public int killsByOccupation { get; private set; }

  void OnKillsByOccupation(int count)
  {
    killsByOccupation += count;
    onKillsByOccupation(this);
  }

  public void SubscribeEnemyBlocksCaptured(Action<MainPlayerController> onEventCheck)
  {
    // The counter restarts on each subscription, so it only counts captures made since then.
    enemyBlocksCaptured = 0;
    mapController.SubscribeOwnershipSwitched(this, OnEnemyBlocksCaptured);
    onEnemyBlocksCaptured += onEventCheck;
  }

  public void SubscribeKillsByOccupation(Action<MainPlayerController> onEventCheck)
  {
    killsByOccupation = 0;
    mapController.SubscribeKillsByOccupation(this, OnKillsByOccupation);
    onKillsByOccupation += onEventCheck;
  }

  public void UnsubscribeEnemyEvents()
  {
    mapController.UnsubscribeEnemyEvents();
    // Assigning empty lambdas drops every listener added through both Subscribe methods, not just
    // one.
    onEnemyBlocksCaptured = a => { };
    onKillsByOccupation = a => { };
  }

  public override void Initiate()
  {
    // Must come first so that the kills and kills-within-time paths have their FSM.
    killsWithinTimeFSM = GetComponent<KillsWithinTimeFSM>();

    //stats
    sessionWatch.Reset();
    sessionWatch.Start();

    playerName = GameManager.Instance.model.userName;
    // The starting score equals the blocks owned at this point.
    score = blocks;
    playerColorType = GameManager.Instance.model.color;
    avatarController.avatarArrowSprite.gameObject.SetActive(GameManager.Instance.model.pointer);
    avatarController.SetAvatar(GameManager.Instance.model.skinName, playerColorType);
    GameManager.Instance.lastCoinsAcquired = 0;
    GameManager.Instance.lastPowerupsAcquired = 0;
    GameManager.Instance.showContinueVideo = false;
    GameManager.Instance.numContinues = 0;
    base.Initiate();
    MissionFactory.Subscribe(this);
    homebase.onIncrease += OnHomebaseIncrease;
  }

  public override void Terminated_Enter(float delay = 0f)
  {
    //stats
    sessionWatch.Stop();
    GameManager.Instance.SaveStats(score, percentage, blocks, kills, sessionWatch.Elapsed.TotalSeconds);

    AnalyticsManager.LogEvent("CompletedGame", new Dictionary<string, object>{
      {"score", score},
      {"kills", kills},
      {"map", percentage}
    });

    float bonusMultiplier = 1.0f;
    // Unity's float Random.Range can return the maximum, and 1.0 falls through to the last branch.
    // This gives about 64% for 1/8, 35% for 1/4 and 1% for 1.5.
    float randomNum = UnityEngine.Random.Range(0.0f, 1.0f);

    if (randomNum >= 0.0f && randomNum < 0.64f)
    {
      bonusMultiplier = 1.0f / 8.0f;
    }
    else if (randomNum >= 0.64f && randomNum < 0.99f)
    {
      bonusMultiplier = 1.0f / 4.0f;
    }
    else
    {
      bonusMultiplier = 1.0f + (1.0f / 2.0f);
    }
  


    int bonusPerBlock = 5;
  
  
    int bonusPerKill = 2;
    // For example, 3 coins, score 81, 2 kills and a 1/8 multiplier give 15 + (int)10.125 + 4 = 29,
    // since the cast truncates.
    GameManager.Instance.lastCoinsAcquired = (coinsAcquired * bonusPerBlock) + (int)(score * bonusMultiplier) + (kills * bonusPerKill);
    GameManager.Instance.lastPowerupsAcquired = powerupsAcquired;

    //action
    initialRadius = 1;
    PostTerminated();
  }

  public override void OnGameOver()
  {
    MissionFactory.Unsubscribe(this);
  }

  void KillBy()
  {
    GameManager.Instance.lastGameStatus = status;
    // Only a trail-hit death with a known killer gets a message formatted with that killer's name.
    if(killedByPlayer != null && status == PlayerStatusType.Dead_TrailHit)
    {
      GameManager.Instance.lastGameMessage = string.Format(GameManager.Instance.lastGameStatusString, killedByPlayer.playerName);
    }
    base.OnKilled();
    // The homebase listener is removed only on final death; a continue keeps it attached.
    homebase.onIncrease -= OnHomebaseIncrease;
  }

  void OnTerminateContinue(bool willContinue)
  {
    // The handler removes itself, so one termination decision is handled only once.
    GameManager.onTerminateContinue -= OnTerminateContinue;
    if(willContinue)
    {
      speedMultiplier = 1.0f;
      // Respawn heads in a random unit direction from a random homebase cell.
      currentDirection = UnityEngine.Random.insideUnitCircle.normalized;
      headController.Initiate(mapController.GetPosition(homebase.RandomOne()));
      avatarController.Initiate();
      fsm.ChangeState(PlayerFSM.States.Inside);
      InControl.TouchManager.Instance.controlsEnabled = true;
      InControl.TouchManager.Instance.enableControlsOnTouch = true;
    }
    else
    {
      KillBy();
    }
  }

  protected override void OnKilled()
  {
    InControl.TouchManager.Instance.controlsEnabled = false;
    InControl.TouchManager.Instance.enableControlsOnTouch = false;
    // Removing before adding keeps a single subscription if the player dies again after a
    // continue.
    GameManager.onTerminateContinue -= OnTerminateContinue;
    GameManager.onTerminateContinue += OnTerminateContinue;
    fsm.ChangeState(PlayerFSM.States.Limbo);
    // A continue is only offered with enough blocks and no win; otherwise the no-continue path
    // runs, ending in KillBy.
    if(blocks >= GameSettings.minContinueBlocks && status != PlayerStatusType.Won)
    {
      StartCoroutine(TerminatedAnimation(1f, () => { GameManager.OnTerminatePause(); }));
    }
    else
    {
      StartCoroutine(TerminatedAnimation(1f, () => { GameManager.OnTerminateContinue(false); }));
    }
  }
}
