/*
 * These tests drive a running game through Session text commands such as click, touch, move, key,
 * pause, resume, wait and screen. They check two things: the live scene objects, and the lines
 * that "screen" prints for the UI and the game state. The static properties look the pool,
 * players, map and model up again on every access, so they follow whatever round is current after
 * Session.Start or a new Play click. The helpers act on the game directly rather than through
 * input. Place teleports a head to a hex, Within and Ring build hex sets around a centre, and
 * Capture calls the map's fill for the main player without a trail having been driven.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Gamelogic.Grids;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class RoundTests
{
    /// <summary>
    /// Searches the scene on each call rather than caching, so a rebuilt round is found instead of
    /// a destroyed one.
    /// </summary>
    static PlayerPoolController Pool { get { return Object.FindObjectOfType<PlayerPoolController>(); } }
    static MainPlayerController Main { get { return Pool.mainPlayer; } }
    static MapController Map { get { return Pool.mapController; } }
    static GameModel Model { get { return GameManager.Instance.model; } }
    /// <summary>
    /// The hex under the main player's spawn position, which the radius-1 home base is centred on.
    /// </summary>
    static PointyHexPoint Home { get { return Map.GetPoint(Main.initialPosition); } }
    /// <summary>
    /// A hex on the outermost ring (X = Size - 1), where the tests put a head so that it dies on
    /// the map edge.
    /// </summary>
    static PointyHexPoint Corner { get { return new PointyHexPoint(Map.GridBuilder.Size - 1, 0); } }

    static void Place(PlayerController player, PointyHexPoint point)
    {
        // Moves only the head's transform; the game notices the new hex on later frames, so
        // callers follow this with a wait before asserting.
        player.head.transform.position = Map.GetPosition(point);
    }

    static HashSet<PointyHexPoint> Within(PointyHexPoint centre, int radius)
    {
        // The filled hexagon of hexes up to radius from centre, 1 + 3r(r + 1) of them. Radius 1
        // gives 7, the starting base; radius 3 gives 37 and radius 6 gives 127.
        return new HashSet<PointyHexPoint>(centre.GetHomeBase(radius));
    }

    static HashSet<PointyHexPoint> Ring(PointyHexPoint centre, int radius)
    {
        var ring = Within(centre, radius);
        // Removing the disc one step smaller leaves only the outline at exactly radius, 6r hexes.
        // For radius 3 that is 37 - 19 = 18; for radius 1 the centre alone is removed, leaving 6.
        ring.ExceptWith(radius == 1 ? new[] { centre } : centre.GetHomeBase(radius - 1));
        return ring;
    }

    // What coming home does with a trail that left the base at one hex and came back at another.
    static int Capture(HashSet<PointyHexPoint> trail, PointyHexPoint? left = null, PointyHexPoint? back = null)
    {
        // The default exit and re-entry hex is one step east of Home, which lies on the radius-1
        // starting base.
        var door = Home + PointyHexPoint.East;
        return Map.Fill(Main, trail, left ?? door, back ?? door);
    }

    static string Play()
    {
        Session.Start();
        // Returns what the Play click printed; the round is running once this returns.
        return Session.Run("click RootController.Play");
    }

    [Fact]
    public void PlayBuildsTheMapAndPlacesThePlayers()
    {
        Play();
        var screen = Session.Run("screen");

        var edges = Object.FindObjectOfType<MapEdgesController>().GetComponentsInChildren<MapEdge>();
        // The map border is six edge colliders, one per side of the hexagon, and all of them must
        // be active for edge deaths to work.
        Assert.Equal(6, edges.Length);
        Assert.All(edges, e => Assert.True(e.GetComponent<EdgeCollider2D>().enabled));
        // The edge hexes are the outer ring: six sides of Size - 1 hexes each.
        Assert.Equal(6 * (Map.GridBuilder.Size - 1), Map.GridModel.Count(Map.IsMapEdgePoint));
        // Home's hex coordinates lie within the spawn radius of the origin, with one hex of slack.
        Assert.True(Math.Sqrt(Home.X * Home.X + Home.Y * Home.Y) <= MapController.mainPlayerSpawnRadius + 1);
        Assert.True(Within(Home, 1).SetEquals(Main.homebase));
        Assert.Equal(GameSettings.numAIPlayers, Pool.aiPlayers.Count);
        foreach (var ai in Pool.aiPlayers)
        {
            Assert.True(Within(Map.GetPoint(ai.initialPosition), 1).SetEquals(ai.homebase));
            Assert.NotEqual(Main.playerColorType, ai.playerColorType);
            // The AI players start with preset scores and kills within these ranges, so the
            // leaderboard is not flat at the start.
            Assert.InRange(ai.score, 100, 999);
            Assert.InRange(ai.kills, 0, 9);
            Assert.Contains("/AI - " + ai.playerName + "/Head/Name: " + ai.playerName + "\n", screen);
        }
        // Seven blocks is the radius-1 base, and 20 players means the main player plus the AI
        // pool.
        Assert.Contains("gamePlay/playerBlocks: 7\n", screen);
        Assert.Contains("gamePlay/playerRank: #", screen);
        Assert.Contains(" of 20\n", screen);
        var best = Pool.allPlayers.OrderByDescending(p => p.score).First();
        // The first leaderboard row names whoever has the highest score at that moment.
        Assert.Contains("gamePlay/leaderNames0: 1. " + best.leaderboardName + "\n", screen);
        // At the start, the score equals the seven base blocks.
        Assert.Contains("state: score 7, blocks 7, kills 0, players alive 20\n", screen);
    }

    [Fact]
    public void MoveAndTouchSteerTheHead()
    {
        Play();
        Assert.Equal(ControlType.TouchPoint, Model.control);

        // A touch at this screen point turns the head almost exactly toward +x. Half a second
        // later the body moves at 120 units per second, checked to one decimal place.
        Session.Run("touch 1080 960", "wait 0.5");
        Assert.True(Main.currentDirection.x > 0.95f);
        Assert.Equal(120f, Main.head.rb.velocity.magnitude, 1);

        var before = Main.headPosition;
        // The touch is released first so that it no longer steers. Control mode 0 then takes
        // "move" inputs, and "move 0 1" points the head up.
        Session.Run("release", "click RootController.ToggleControls 0", "move 0 1", "wait 0.5");
        Assert.True(Main.currentDirection.y > 0.95f);
        Assert.True(Main.headPosition.y > before.y + 30);
    }

    [Fact]
    public void LeavingTheBaseDrawsATrailAndComingHomeCapturesIt()
    {
        Play();
        var fsm = Main.GetComponent<PlayerFSM>();
        var home = Home;
        var trail = (EdgeCollider2D)Main.trailController.col;

        // Steering straight up keeps the head moving away from the base after the teleport three
        // hexes east, outside the radius-1 base.
        Session.Run("click RootController.ToggleControls 0", "move 0 1");
        Place(Main, home + PointyHexPoint.East * 3);
        Session.Run("wait 0.6");
        Assert.Equal(PlayerFSM.States.Outside, fsm.state);
        Assert.True(trail.enabled && trail.points.Length >= 2);
        // The hex the head left through is painted in the trail colour while the player is
        // outside.
        Assert.Equal(Main.trailColor, Map.GetSpriteCell(home + PointyHexPoint.East * 3).Color);

        // Visiting a second outside hex and then jumping back to Home closes a loop that encloses
        // hexes beyond the trail itself.
        Place(Main, home + PointyHexPoint.NorthEast * 3);
        Session.Run("wait 0.6");
        Place(Main, home);
        var screen = Session.Run("wait 0.1", "screen");

        Assert.Equal(PlayerFSM.States.Inside, fsm.state);
        Assert.False(Main.trailController.gameObject.activeSelf);
        // The base must grow by more than the three-hex distance of the trail, to at least 11
        // blocks.
        Assert.True(Main.blocks > 7 + 3);
        Assert.True(Main.score >= Main.blocks);
        Assert.Contains("gamePlay/playerBlocks: " + Main.blocks + "\n", screen);
        // The halo shows the gain over the seven starting blocks.
        Assert.Contains("gamePlay/playerHalo: +" + (Main.blocks - 7) + " blocks\n", screen);
    }

    [Fact]
    public void AiPlayersLeaveTheirBasesAndCapture()
    {
        Play();
        // The main player stays on its base while the AI play.
        Main.speed = 0;
        var spawns = Pool.aiPlayers.ToDictionary(ai => ai, ai => ai.initialPosition);

        Session.Run("wait 1");
        // Within one second, all but at most two of the AI players have moved more than 50 units
        // from their spawn.
        Assert.True(spawns.Count(s => Vector3.Distance(s.Key.headPosition, s.Value) > 50) >= spawns.Count - 2);
        Assert.Contains(Pool.aiPlayers, ai => ai.GetComponent<PlayerFSM>().state == PlayerFSM.States.Outside && ai.trailController.col.enabled);

        var sensed = false;
        // Polls for up to eight half-second waits and stops early once both conditions hold. The
        // loop ends when sensed is true and at least three AI players have grown beyond their
        // seven starting blocks.
        for (var i = 0; i < 8 && !(sensed && Pool.aiPlayers.Count(ai => ai.blocks > 7) >= 3); i++)
        {
            Session.Run("wait 0.5");
            // The result is accumulated across polls because an Avoid or Attack state may already
            // be left by the time the loop ends.
            sensed |= Pool.aiPlayers.Any(ai => ai.GetComponent<AIFSM>().state.ToString().EndsWith("Avoid") || ai.GetComponent<AIFSM>().state.ToString().EndsWith("Attack"));
        }
        Assert.True(sensed);
        Assert.True(Pool.aiPlayers.Count(ai => ai.blocks > 7) >= 3);
    }

    [Fact]
    public void AnAiOutsideAttacksTheNearerTrailOnlyWhenItIsNotItsOwn()
    {
        Play();
        Main.speed = 0;
        Session.Run("wait 1");
        // Takes the first two AI players that are outside with an active trail; the test needs at
        // least two after one second.
        var outside = Pool.aiPlayers.Where(p => p.GetComponent<AIFSM>().state == AIFSM.States.Outside && p.trailController.col.enabled).Take(2).ToList();
        var (ai, other) = (outside[0], outside[1]);
        var fsm = ai.GetComponent<AIFSM>();
        ai.attackType = AIAttackType.Aggressive;
        var forward = (Vector2)ai.currentDirection.normalized;
        // origin is the point OutsideAt gives for the AI's forward direction. The crossing segment
        // sits one hex step ahead of it and is two units to each side across the path.
        var origin = ai.head.OutsideAt(forward);
        var step = Map.worldPerHexUnit;
        var across = new Vector2(-forward.y, forward.x) * 2;
        var crossing = new[] { origin + forward * step + across, origin + forward * step - across };
        // The main head is placed two hex steps ahead, turned 30 degrees off the AI's path.
        Main.head.transform.position = origin + forward.Rotate(30) * 2 * step;
        // The private update is called through reflection so the AI decides on the current layout
        // without frames moving anyone.
        var update = typeof(AIFSM).GetMethod("Outside_Update", BindingFlags.NonPublic | BindingFlags.Instance);

        ((EdgeCollider2D)ai.trailController.col).points = crossing;
        for (var i = 0; i < 10; i++) update.Invoke(fsm, null);
        Assert.Equal(AIFSM.States.Outside, fsm.state);

        // With its own trail off, the same segment is handed to the other AI's trail, and an
        // aggressive AI switches to OutsideAttack.
        ai.trailController.col.enabled = false;
        ((EdgeCollider2D)other.trailController.col).points = crossing;
        for (var i = 0; i < 10; i++) update.Invoke(fsm, null);
        Assert.Equal(AIFSM.States.OutsideAttack, fsm.state);
    }

    static Vector2 TrailStart(PlayerController player)
    {
        return ((EdgeCollider2D)player.trailController.col).points[0];
    }

    [Fact]
    public void HeadsDieOnTrailsHeadsAndTheEdgeAndDeadAiAreReplaced()
    {
        Play();
        // The main player is held still for a second so the AI players can leave their bases; its
        // speed is then restored.
        var speed = Main.speed;
        Main.speed = 0;
        Session.Run("wait 1");
        Main.speed = speed;
        // The victim is the AI with the longest trail, so it has certainly left its base.
        var victim = Pool.aiPlayers.Where(ai => ai.trailController.col.enabled)
            .OrderByDescending(ai => ((EdgeCollider2D)ai.trailController.col).points.Length).First();
        // Putting the main head on the first point of the victim's trail counts as hitting that
        // trail.
        Main.head.transform.position = TrailStart(victim);
        Session.Run("wait 0.1");

        Assert.Same(Main, victim.killedByPlayer);
        Assert.Equal(1, Main.kills);
        // Blocks stay at 7, so the score rises from 7 to 107 through the kill alone.
        Assert.Equal(107, Main.score);
        // The dead AI is replaced, so the pool keeps its configured size.
        Assert.Equal(GameSettings.numAIPlayers, Pool.aiPlayers.Count);
        Assert.Contains("state: score 107, blocks 7, kills 1, ", Session.Run("screen"));
        Place(Main, Corner);
        // The game over message appears after a delay, hence the wait of more than a second before
        // the screen dump.
        Assert.Contains("gameOver/gameOverMessage: You hit the edge and died.\n", Session.Run("wait 1.3", "screen"));

        Session.Run("click RootController.Play");
        // The main player is moved outside its base so that it has a trail an AI can hit.
        Place(Main, Home + PointyHexPoint.East * 3);
        Session.Run("wait 0.5");
        var killer = Pool.aiPlayers.First();
        var (name, kills) = (killer.playerName, killer.kills);
        killer.head.transform.position = TrailStart(Main);
        Session.Run("wait 0.1");
        Assert.Equal(kills + 1, killer.kills);
        Assert.Contains("gameOver/gameOverMessage: " + name + " hit your trail, and you died.\n", Session.Run("wait 1.2", "screen"));

        Session.Run("click RootController.Play");
        // Two heads on the same spot count as a head hit, and the main player dies.
        Pool.aiPlayers.First().head.transform.position = Main.headPosition;
        Assert.Contains("gameOver/gameOverMessage: You hit your head and died.\n", Session.Run("wait 1.3", "screen"));
    }

    [Fact]
    public void AHeadInItsOwnTrailLivesAndIsNotCredited()
    {
        Play();
        Session.Run("click RootController.ToggleControls 0", "move 0 1");
        Place(Main, Home + PointyHexPoint.East * 3);
        Session.Run("wait 0.5");
        var (kills, score) = (Main.kills, Main.score);

        // Touching the start of its own trail leaves the player alive, with no kill or score
        // credited.
        Main.head.transform.position = TrailStart(Main);
        Session.Run("wait 0.1");

        Assert.Equal((kills, score, PlayerStatusType.Alive), (Main.kills, Main.score, Main.status));
    }

    [Fact]
    public void DyingWithEnoughBlocksOffersAContinue()
    {
        Play();
        Model.gems = 10;
        // Capturing the radius-6 ring from the radius-1 base fills the whole disc, giving 127
        // blocks, which is enough to be offered a continue.
        Capture(Ring(Home, 6));
        Assert.Equal(127, Main.blocks);

        Place(Main, Corner);
        var screen = Session.Run("wait 1.2", "screen");
        // The first continue costs 10 gems, exactly the amount the player holds.
        Assert.Contains("continuePanel/continueGemText: 10\n", screen);
        Assert.True(Object.FindObjectOfType<RootController>().continueVideoObject.activeSelf);

        // Paying the 10 gems spends all of them and puts the player back inside its base, still
        // playing.
        screen = Session.Run("click RootController.TerminateContinueWithGems", "wait 0.1", "screen");
        Assert.DoesNotContain("continueGemText", screen);
        Assert.Equal(0, Model.gems);
        Assert.True(GameManager.Instance.isPlaying);
        Assert.True(Main.IsInside());
        Assert.Equal(PlayerFSM.States.Inside, Main.GetComponent<PlayerFSM>().state);
    }

    [Fact]
    public void GameOverShowsAndKeepsTheStats()
    {
        // The saved data returned here is reloaded further down to check that the stats were
        // persisted.
        var data = Session.Start();
        Session.Run("click RootController.Play");
        // The radius-3 disc gives the 37 blocks, and the kill below adds one kill and raises the
        // score to 107.
        Capture(Ring(Home, 3));
        Main.Kill(Pool.aiPlayers.First(), PlayerStatusType.Dead_TrailHit);

        Place(Main, Corner);
        var screen = Session.Run("wait 1.3", "screen");
        var coins = GameManager.Instance.lastCoinsAcquired;
        Assert.True(coins > 0);
        Assert.Contains("gameOver/gameOverMessage: You hit the edge and died.\n", screen);
        foreach (var line in new[] { "lastScore: 107", "bestScore: 107", "lastBlocks: 37", "bestBlocks: 37", "lastKills: 1", "lastPercentage: 0.8%", "gameOverCoinLabel: +" + coins })
            Assert.Contains("gameOver/" + line + "\n", screen);
        // The coin total shows the starting 250 plus the round's coins only after a further delay,
        // once the deposit has landed.
        Assert.Contains("gameOver/gameOverCoinsText: " + (250 + coins) + "\n", Session.Run("wait 1.1", "screen"));

        Session.Start(data);
        screen = Session.Run("screen");
        Assert.Contains("main/totalScore: 107\n", screen);
        Assert.Contains("main/totalBlocks: 37\n", screen);
        Assert.Contains("main/totalKills: 1\n", screen);
        Assert.Contains("main/mainCoinsText: " + (250 + coins) + "\n", screen);
        Assert.Equal(107, Model.bestScore);
        Assert.Equal(1, Model.gamesCompleted);
    }

    [Fact]
    public void BackButtonQuitsAndBackgroundingKills()
    {
        Play();
        // Escape asks for confirmation; "alert positive" picks the quit option.
        var screen = Session.Run("key Escape", "screen");
        Assert.Contains("dialog: Alert: Quit the game? | Are you sure you want to quit this current game and die? [Yes, Quit and Die] [Resume Game]\n", screen);
        screen = Session.Run("alert positive", "wait 1.3", "screen");
        Assert.Contains("gameOver/gameOverMessage: You quit and died.\n", screen);

        // The round is paused as if the app went to the background; the backdated private
        // timestamp makes the resume count as a long absence.
        Session.Run("click RootController.Play", "pause");
        // Ten seconds in the background, without waiting them.
        typeof(PlayerController).GetField("bgTime", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Main, DateTime.Now.AddSeconds(-11));
        screen = Session.Run("resume", "wait 1.3", "screen");
        Assert.Contains("gameOver/gameOverMessage: You left and died.\n", screen);
    }

    [Fact]
    public void KillingTheLastAiWins()
    {
        Session.Start();
        var (count, max) = (GameSettings.numAIPlayers, GameSettings.maxAIPlayers);
        // The settings are static and shared by other tests, so they are restored in finally even
        // if an assertion fails.
        GameSettings.numAIPlayers = GameSettings.maxAIPlayers = 1;
        try
        {
            Session.Run("click RootController.Play");
            Main.Kill(Pool.aiPlayers.Single(), PlayerStatusType.Dead_TrailHit);
            var screen = Session.Run("wait 1.3", "screen");

            Assert.Contains("gameOver/gameOverMessage: You won!\n", screen);
        }
        finally
        {
            (GameSettings.numAIPlayers, GameSettings.maxAIPlayers) = (count, max);
        }
    }

    [Fact]
    public void PlayBiggerStartsWithABiggerBase()
    {
        Session.Start();
        var printed = Session.Run("click RootController.PlayBigger", "screen");

        Assert.True(GameManager.Instance.isPlaying);
        Assert.InRange(Main.initialRadius, 3, 6);
        // A bigger start gives a disc of initialRadius, 1 + 3r(r + 1) blocks; for r = 3 that is
        // 37. The score starts equal to the blocks.
        Assert.Equal(1 + 3 * Main.initialRadius * (Main.initialRadius + 1), Main.blocks);
        Assert.Contains("state: score " + Main.blocks + ", blocks " + Main.blocks, printed);
    }

    [Fact]
    public void MinimapDotFollowsThePlayer()
    {
        Play();
        // Corner's x position is used as the map's radius in world units.
        var radius = Map.GetPosition(Corner).x;

        Place(Main, new PointyHexPoint(10, -20));
        Session.Run("wait 0.1");
        // The minimap dot is the head position scaled so the map radius maps to 100. The hex (10,
        // -20) lies low on the map, so y falls below -40.
        var expected = (Vector2)Main.headPosition / radius * 100;

        Assert.Contains("minimap: " + expected + "\n", Session.Run("screen"));
        Assert.True(expected.y < -40);
    }

    // Rules the round rests on.

    [Fact]
    public void FillTakesTheTrailTheBaseEdgePathAndWhatTheyEnclose()
    {
        Play();
        var home = Home;
        // arc is the upper half of the radius-3 ring plus the hexes two steps east and west, which
        // join it to the base. enclosed is the part of the radius-2 ring above the base's row that
        // the arc does not cover.
        var arc = new HashSet<PointyHexPoint>(Ring(home, 3).Where(p => p.Y >= home.Y)) { home + PointyHexPoint.East * 2, home + PointyHexPoint.West * 2 };
        var enclosed = Ring(home, 2).Where(p => p.Y >= home.Y).Except(arc).ToList();

        // An empty trail captures nothing.
        Assert.Equal(0, Capture(new HashSet<PointyHexPoint>()));
        Assert.Equal(arc.Count + enclosed.Count, Capture(arc, home + PointyHexPoint.East, home + PointyHexPoint.West));
        // The 7 starting blocks plus everything captured, 24 in total.
        Assert.Equal(7 + 12 + 5, Main.blocks);
        Assert.All(enclosed, p => Assert.True(Main.IsBase(p)));
        // Hexes below the base's row are outside the arc and stay unclaimed.
        Assert.False(Main.IsBase(home + PointyHexPoint.SouthWest * 2));
    }

    [Fact]
    public void TakingHexesSwitchesOwnershipAndTakingTheLastKills()
    {
        Play();
        var ai = Pool.aiPlayers.First();
        var centre = Map.GetPoint(ai.initialPosition);

        // Taking one hex of an AI's base moves that hex to the main player and leaves the AI alive
        // with 6.
        Assert.Equal(1, Capture(new HashSet<PointyHexPoint> { centre }));
        Assert.True(Main.IsBase(centre));
        Assert.Equal(6, ai.blocks);
        Assert.Equal(PlayerStatusType.Alive, ai.status);

        // Taking the remaining six hexes empties the AI's base. That kills it with the base-gone
        // status and credits the kill to the main player.
        Assert.Equal(6, Capture(Ring(centre, 1)));
        Assert.Equal(PlayerStatusType.Dead_BaseGone, ai.status);
        Assert.Same(Main, ai.killedByPlayer);
        Assert.Equal(1, Main.kills);
        Assert.Equal(7 + 7, Main.blocks);
    }

    [Fact]
    public void ContinuesCostMoreEachTimeRunOutAndAreLimited()
    {
        Play();
        var root = Object.FindObjectOfType<RootController>();
        Capture(Ring(Home, 6));
        Place(Main, Corner);
        // The first continue, paid with a video, returns the player to its base and counts one
        // continue.
        Session.Run("wait 1.2", "click RootController.TerminateContinueWithVideo", "wait 0.1");
        Assert.True(Main.IsInside());
        Assert.Equal(1, GameManager.Instance.numContinues);

        Place(Main, Corner);
        var screen = Session.Run("wait 1.2", "screen");
        // The second continue costs 20 gems. The video option is gone and the gem button is
        // disabled, yet the round stays in play until the panel times out.
        Assert.Contains("continuePanel/continueGemText: 20\n", screen);
        Assert.False(root.continueVideoObject.activeSelf);
        Assert.False(root.continueGemButton.interactable);
        Assert.True(GameManager.Instance.isPlaying);
        Assert.Contains("gameOver/gameOverMessage: You hit the edge and died.\n", Session.Run("wait 3.3", "screen"));

        Session.Run("click RootController.Play");
        Capture(Ring(Home, 6));
        Model.gems = 10;
        Place(Main, Corner);
        Session.Run("wait 1.2");
        Assert.True(root.continueGemButton.interactable);
        Session.Run("click RootController.TerminateContinueWithGems", "wait 0.1");
        // Forcing the count to the limit means the next death skips the continue panel and goes
        // straight to game over.
        GameManager.Instance.numContinues = GameSettings.maxContinues;
        Place(Main, Corner);
        screen = Session.Run("wait 1.2", "screen");
        Assert.DoesNotContain("continueGemText", screen);
        Assert.Contains("gameOver/gameOverMessage: You hit the edge and died.\n", screen);
    }

    [Fact]
    public void SaveStatsAddsOnlyTheGainToTotalsAndKeepsBests()
    {
        Session.Start();
        var game = GameManager.Instance;
        Model.totalScore = 100;
        Model.totalBlocks = 50;
        Model.totalKills = 5;
        Model.bestScore = 30;
        Model.bestKills = 9;

        // Arguments are score, percentage, blocks, kills and seconds.
        game.SaveStats(20, 1f, 10, 1, 5);
        game.SaveStats(40, 2f, 15, 2, 7);

        // Score, blocks and kills add only the rise over the previous save: 100 + 20 + (40 - 20) =
        // 140, 50 + 10 + 5 = 65 and 5 + 1 + 1 = 7. Seconds add in full: 5 + 7 = 12.
        Assert.Equal((140, 65, 7, 12.0), (Model.totalScore, Model.totalBlocks, Model.totalKills, Model.totalSeconds));
        Assert.Equal((40, 2f, 15, 2), (Model.lastScore, Model.lastPercentage, Model.lastBlocks, Model.lastKills));
        // Bests keep the larger value, so bestKills stays at 9 rather than 2.
        Assert.Equal((40, 2f, 15, 9), (Model.bestScore, Model.bestPercentage, Model.bestBlocks, Model.bestKills));
    }
}
