/*
 * Checks the enclosure rules on a pointy hex grid and the map's path finder. `InsidePoints()`
 * gives a shape together with what it encloses, while `HexGraph.insidePoints` holds only the
 * enclosed hexes, so an open line encloses nothing. `FindPath`, run inside a started round, must
 * give a chain of neighbouring hexes from start to end that avoids the player's base.
 */
using System.Collections.Generic;
using System.Linq;
using Gamelogic.Grids;
using UnityEngine;
using Xunit;

public class MapRulesTests
{
    static HashSet<PointyHexPoint> Within(int steps)
    {
        return new HashSet<PointyHexPoint>(PointyHexPoint.Zero.GetHomeBase(steps));
    }

    [Fact]
    public void ClosedRingEnclosesTheHexesInsideIt()
    {
        // The ring is the hexes `Within(2)` has and `Within(1)` lacks, a closed band one hex wide
        // around the centre group.
        var ring = Within(2);
        ring.ExceptWith(Within(1));

        Assert.True(Within(2).SetEquals(ring.InsidePoints()));
        Assert.True(Within(1).SetEquals(new HexGraph(ring).insidePoints));
    }

    [Fact]
    public void OpenLineEnclosesNothing()
    {
        var line = new HashSet<PointyHexPoint>(Enumerable.Range(0, 5).Select(i => new PointyHexPoint(i, 0)));

        Assert.True(line.SetEquals(line.InsidePoints()));
        Assert.Empty(new HexGraph(line).insidePoints);
    }

    [Fact]
    public void FindPathGivesConnectedNeighboursFromStartToEnd()
    {
        Session.Start();
        Session.Run("click RootController.Play");
        var map = Object.FindObjectOfType<MapController>();
        var player = map.playerPoolController.mainPlayer;
        var start = player.headPoint + new PointyHexPoint(3, 0);
        var end = player.headPoint + new PointyHexPoint(-2, -3);

        var path = map.FindPath(player, start, end).ToList();

        Assert.Equal(start, path.First());
        Assert.Equal(end, path.Last());
        for (var i = 1; i < path.Count; i++)
            Assert.Contains(path[i], path[i - 1].GetNeighbors());
        Assert.DoesNotContain(path, p => player.IsBase(p));
    }
}
