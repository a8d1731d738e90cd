/*
 * Tests the mission system both through the menus and in live rounds. Menu tests force missions
 * complete, press buttons and read the screen dump. Round tests start play with `StartRound` and
 * subscribe fresh missions of one type to the main player with `Subscribed`. They then set score,
 * base hexes, kills or head position directly and wait so the game can react. Coin totals follow
 * from the fresh 250 coins and Set 1's reward of 100, and each of a set's three missions counts as
 * one third of the percentage shown.
 */
using System;
using System.Linq;
using System.Reflection;
using Gamelogic.Grids;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class MissionTests
{
    const BindingFlags Hidden = BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;

    static MissionSet Set1 { get { return MissionFactory.GetMissionSet(MissionSetId.Set1); } }

    static MainPlayerController StartRound()
    {
        Session.Start();
        Session.Run("wait 0.1", "click RootController.Play");
        var main = Object.FindObjectOfType<MainPlayerController>();
        // The main player's speed multiplier starts at zero here; the pill test shows that a
        // pill's end sets it to 1, not back to this zero.
        main.speedMultiplier = 0;
        return main;
    }

    /// <summary>
    /// This is static and never reset, so the set id a new mission gets depends on how many
    /// missions earlier tests in this class subscribed.
    /// </summary>
    static int missionCount;

    static Mission Subscribed(MainPlayerController main, MissionType.Types type, int variance)
    {
        // Ids cycle through fifteen sets from `Set1000`: the first call uses `Set1000`, the
        // fifteenth `Set1000` + 14, and the sixteenth `Set1000` again.
        var mission = new Mission(MissionSetId.Set1000 + missionCount++ % 15, MissionId.Id1, type, variance);
        mission.Subscribe(main);
        return mission;
    }

    static void MoveHead(MainPlayerController main, PointyHexPoint point, float seconds)
    {
        // Puts the head's transform straight onto the hex's world position, then lets the given
        // seconds of game time pass before returning.
        main.head.transform.position = Object.FindObjectOfType<MapController>().GetPosition(point);
        Session.Run("wait " + seconds);
    }

    [Fact]
    public void MainMenuShowsTheCurrentMissionSet()
    {
        Session.Start();
        // With `Id2` done, the second mission shows a checkmark instead of its number, and one of
        // three gives 33.3%.
        Set1.missionData[MissionId.Id2].ForceComplete();

        var screen = Session.Run("click RootController.UpdateUI", "screen");

        Assert.Contains("main/missionsTitle: Mission Set #1\n", screen);
        Assert.Contains("main/missionsAward: 100\n", screen);
        Assert.Contains("main/missionsDesc0: Capture 50 blocks in one loop\n", screen);
        Assert.Contains("main/missionsDesc1: Score 500 points\n", screen);
        Assert.Contains("main/missionsDesc2: Get 5% of the map\n", screen);
        Assert.Contains("main/missionsNumber0: 1\n", screen);
        Assert.DoesNotContain("missionsNumber1", screen);
        Assert.True(Object.FindObjectOfType<RootController>().missionsCheckmark[1].gameObject.activeSelf);
        Assert.Contains("main/missionsPercentComplete: 33.3% Complete\n", screen);
    }

    [Fact]
    public void MissionCompletedInARoundIsSavedAndCompletesTheSet()
    {
        Session.Start();
        Set1.missionData[MissionId.Id1].ForceComplete();
        Set1.missionData[MissionId.Id3].ForceComplete();
        Session.Run("wait 0.1", "click RootController.Play");

        // Ids 1 and 3 were forced, and a score of 500 meets the second mission, "Score 500
        // points", during the round, which completes the set.
        Object.FindObjectOfType<MainPlayerController>().score = 500;
        var gameOver = Session.Run("key Escape", "alert positive", "wait 2", "screen");
        var menu = Session.Run("key Escape", "key Escape", "screen"); // the first closes the help that a first start opens

        Assert.Contains("\"completed\":true", PlayerPrefs.GetString(Set1.missionData[MissionId.Id2].userModelKey));
        Assert.Contains("gameOver/gameOverGMLabel: Mission Set Complete\n", gameOver);
        Assert.Contains("main/missionsPercentComplete: 100.0% Complete\n", menu);
    }

    [Fact]
    public void ClaimPaysTheRewardOnceAndDoublePaysItAgain()
    {
        Session.Start();
        foreach (var mission in Set1.missions) mission.ForceComplete();

        // Claiming takes the fresh 250 coins to 350 and moves on to Set 2; `DoubleMissionReward`
        // followed by another claim takes 350 to 450.
        var claimed = Session.Run("click RootController.ClaimMissionReward", "wait 0.1", "screen");
        var doubled = Session.Run("click RootController.DoubleMissionReward", "wait 0.1", "click RootController.ClaimMissionReward", "wait 0.1", "screen");

        Assert.Contains("main/mainCoinsText: 350\n", claimed);
        Assert.Contains("main/missionsTitle: Mission Set #2\n", claimed);
        Assert.Contains("main/mainCoinsText: 450\n", doubled);
    }

    [Fact]
    public void ClaimingTheLastSetShowsAllCompleteAndRoundsStillPlay()
    {
        Session.Start();
        // Forces and claims each set through the model until `Set1014` is current, then completes
        // `Set1014` so the button claims it.
        for (var set = MissionFactory.GetCurrentMissionSet(); set.setId != MissionSetId.Set1014; set = MissionFactory.GetCurrentMissionSet())
        {
            foreach (var mission in set.missions) mission.ForceComplete();
            set.Claim();
        }
        foreach (var mission in MissionFactory.GetCurrentMissionSet().missions) mission.ForceComplete();

        var claimed = Session.Run("click RootController.ClaimMissionReward", "wait 0.1", "screen");
        var root = Object.FindObjectOfType<RootController>();
        // Claiming the last set must print no error and show the all-complete marker, and a whole
        // round afterwards must still reach game over without errors.
        Assert.DoesNotContain("error", claimed);
        Assert.Contains("main/mainCoinsText: 450\n", claimed);
        Assert.True(root.missionsComplete.activeSelf);

        Assert.DoesNotContain("error", Session.Run("key Escape", "click RootController.Play", "wait 0.3", "key Escape", "alert positive", "wait 1.5"));
        Assert.True(root.gameOver.isVisible);
    }

    [Fact]
    public void SkipMissionSpendsCoinsToCompleteItOrSaysThereAreTooFew()
    {
        Session.Start();

        // Index 0 is the first mission: accepting pays 100 of 250, leaving 150, and completes it,
        // so its number goes and 33.3% shows.
        var asked = Session.Run("click RootController.SkipMission 0", "screen");
        var skipped = Session.Run("alert positive", "wait 0.1", "screen");
        // One coin below the skip cost makes the second skip refuse; the Ok alert is dismissed,
        // and mission `Id2` stays open.
        GameManager.Instance.model.coins = GameSettings.skipMissionCost - 1;
        var refused = Session.Run("click RootController.SkipMission 1", "screen");
        Session.Run("alert positive");

        Assert.Contains("dialog: Alert: Skip Mission? | Do you want to skip this mission for 100 coins?", asked);
        Assert.Contains("main/mainCoinsText: 150\n", skipped);
        Assert.Contains("main/missionsPercentComplete: 33.3% Complete\n", skipped);
        Assert.DoesNotContain("missionsNumber0", skipped);
        Assert.Contains("You don't have enough coins!", refused);
        Assert.False(Set1.missionData[MissionId.Id2].completed);
    }

    [Fact]
    public void MissionProgressSurvivesARestart()
    {
        var data = Session.Start();
        foreach (var mission in Set1.missions) mission.ForceComplete();
        // Claims Set 1, then skips the first mission of Set 2, so after the restart Set 2 must
        // still show one third complete.
        Session.Run("click RootController.ClaimMissionReward", "click RootController.SkipMission 0", "alert positive");

        Session.Start(data);
        var screen = Session.Run("screen");

        Assert.Contains("main/missionsTitle: Mission Set #2\n", screen);
        Assert.Contains("main/missionsPercentComplete: 33.3% Complete\n", screen);
    }

    [Fact]
    public void PillsLieOnFreeHexesAndATakenPillRunsItsEffectThenComesBackElsewhere()
    {
        var main = StartRound();
        var map = Object.FindObjectOfType<MapController>();
        var players = Object.FindObjectOfType<PlayerPoolController>().allPlayers.ToList();
        var indicator = Object.FindObjectOfType<RootController>().pillIndicator.gameObject;
        var pills = Object.FindObjectsOfType<Pill>();
        Assert.Equal(GameSettings.numPills, pills.Length);
        Assert.DoesNotContain(pills, p => players.Any(player => player.IsBase(map.GetPoint(p.transform.position))));

        // A pill with `speedMultiplier` above 1 is taken, so the main player's multiplier after
        // pickup must equal that value.
        var pill = pills.First(p => p.speedMultiplier > 1);
        pill.duration = 0.5f;
        pill.transform.position = main.headPosition;
        Session.Run("wait 0.1");

        Assert.Same(pill, main.pill);
        Assert.Equal(1, main.powerupsAcquired);
        Assert.Equal(pill.speedMultiplier, main.speedMultiplier);
        Assert.True(indicator.activeSelf);
        // After pickup the pill itself is moved more than 50 units away from the head.
        Assert.True(Vector3.Distance(pill.transform.position, main.headPosition) > 50);

        // 0.6 seconds outlast the 0.5-second duration set above, so the effect ends, the
        // multiplier is back to 1 and the indicator hides.
        Session.Run("wait 0.6");

        Assert.Null(main.pill);
        Assert.Equal(1f, main.speedMultiplier);
        Assert.False(indicator.activeSelf);
    }

    [Fact]
    public void MissionSetIsCompletedByAllThreeAndMovesOnOnceClaimed()
    {
        Session.Start();
        var set = Set1;
        set.missionData[MissionId.Id1].ForceComplete();
        set.missionData[MissionId.Id2].ForceComplete();

        // Two of three missions leave the set incomplete, so `Claim` pays 0 and the set stays
        // unfinished.
        Assert.False(set.completed);
        Assert.Equal(0, set.Claim());
        Assert.False(set.finished);

        set.missionData[MissionId.Id3].ForceComplete();

        Assert.True(set.completed);
        Assert.Same(set, MissionFactory.GetCurrentMissionSet());
        // The first claim of a completed set pays its reward and finishes it; a repeat pays 0, and
        // the current set becomes `Set2`.
        Assert.Equal(set.reward, set.Claim());
        Assert.True(set.finished);
        Assert.Equal(0, set.Claim());
        Assert.Same(MissionFactory.GetMissionSet(MissionSetId.Set2), MissionFactory.GetCurrentMissionSet());
    }

    [Fact]
    public void ValueMissionsCompleteWhenTheirValueReachesTheVariance()
    {
        var main = StartRound();
        var free = Object.FindObjectOfType<MapController>().availableInitialPoints.ToList();
        var score = Subscribed(main, MissionType.Types.Score, 500);
        var blocks = Subscribed(main, MissionType.Types.Blocks, 20);
        var percent = Subscribed(main, MissionType.Types.MapPercent, 1);
        var place = Subscribed(main, MissionType.Types.LeaderboardPlacement, 1);
        var powerups = Subscribed(main, MissionType.Types.PowerupsAcquired, 1);
        var win = Subscribed(main, MissionType.Types.Win, 0);

        main.score = 499;
        // Score 499 and 19 blocks each sit one below their variance (500 and 20), and the other
        // missions' conditions are not met yet, so none may be complete.
        main.homebase.Add(free.Take(19 - main.blocks));

        Assert.DoesNotContain(new[] { score, blocks, percent, place, powerups, win }, m => m.completed);

        main.score = 500;
        main.homebase.Add(free.Take(main.blocks + 1));
        Assert.True(score.completed);
        Assert.True(blocks.completed);
        Assert.False(percent.completed);

        // More than 1% of the free points are added for `MapPercent`, a score of 100000 is for the
        // placement mission, a pill is put on the head for the powerup count, and `Won()` covers
        // `Win`; 1.2 seconds then let these be processed.
        main.homebase.Add(free.Take((int)(0.01f * free.Count) + 1));
        main.score = 100000;
        Object.FindObjectsOfType<Pill>().First().transform.position = main.headPosition;
        Session.Run("wait 0.1");
        main.Won();
        Session.Run("wait 1.2");

        Assert.True(percent.completed);
        Assert.True(place.completed);
        Assert.True(powerups.completed);
        Assert.True(win.completed);
    }

    [Fact]
    public void KillMissionsCountKillsOutsideTheBaseAndWithinThirtySeconds()
    {
        var main = StartRound();
        var ai = Object.FindObjectOfType<PlayerPoolController>().aiPlayers.ToList();
        var home = main.headPoint;
        var kills = Subscribed(main, MissionType.Types.Kills, 3);
        var outside = Subscribed(main, MissionType.Types.KillsOutside, 2);
        var within = Subscribed(main, MissionType.Types.KillsWithinTime, 3);

        // The first kill happens at the start hex, inside the base, so it counts for `Kills` but
        // not for `KillsOutside`.
        main.Kill(ai[0], PlayerStatusType.Dead_TrailHit);
        // Moves the time of the first kill back 31 seconds, past the 30-second window, so
        // `KillsWithinTime` has to count again from the later kills.
        typeof(KillsWithinTimeFSM).GetField("firstKillAt", Hidden).SetValue(main.GetComponent<KillsWithinTimeFSM>(), DateTime.UtcNow.AddSeconds(-31));
        MoveHead(main, home + new PointyHexPoint(3, 0), 0.1f);
        main.Kill(ai[1], PlayerStatusType.Dead_TrailHit);

        Assert.False(outside.completed);

        main.Kill(ai[2], PlayerStatusType.Dead_TrailHit);

        Assert.True(kills.completed);
        Assert.True(outside.completed);
        Assert.False(within.completed);

        // Kills 2, 3 and 4 fall within one window, so the fourth kill completes `KillsWithinTime`.
        main.Kill(ai[3], PlayerStatusType.Dead_TrailHit);

        Assert.True(within.completed);
    }

    [Fact]
    public void TripMissionsCompleteAfterTimeOutsideAndOnCapture()
    {
        var main = StartRound();
        var home = main.headPoint;
        var survived = Subscribed(main, MissionType.Types.TimeSurvivedOutside, 1);
        var captured = Subscribed(main, MissionType.Types.BlocksCaptured, 5);

        // Three hexes out, 0.5 seconds is less than the one second the mission needs.
        MoveHead(main, home + new PointyHexPoint(3, 0), 0.5f);

        Assert.False(survived.completed);

        // Two more 0.3-second legs bring the time outside to 1.1 seconds, completing
        // `TimeSurvivedOutside`, while nothing is captured yet.
        MoveHead(main, home + new PointyHexPoint(3, -3), 0.3f);
        MoveHead(main, home + new PointyHexPoint(0, -3), 0.3f);

        Assert.True(survived.completed);
        Assert.False(captured.completed);

        // Returning to the start hex closes the loop home, (3,0), (3,-3), (0,-3), and the captured
        // hexes meet the variance of 5.
        MoveHead(main, home, 0.1f);

        Assert.True(captured.completed);
    }
}
