/*
 * Manages a pointy-hex map for a territory game. InitGrid marks the one-tile border as edge tiles,
 * turns the border's corners into edge colliders, and records every remaining empty tile as a free
 * spawn tile. OnPlay then places the main player and the AI players, giving each a homebase. When
 * a trail closes, Fill claims the enclosed tiles, taking them from other players. Taking a
 * player's last tile kills that player, and switches and kills are reported to one subscribed
 * player's callbacks. Terminate returns a player's tiles to the free pool, and Update refreshes
 * the grid as the main player moves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DarkTonic.MasterAudio;
using Gamelogic.Extensions;
using Gamelogic.Grids;
using Gamelogic.Grids.Hexario;
using UnityEngine;

public class MapController : HexarioGridBehaviour<PointyHexPoint>
{
    public static readonly int mainPlayerSpawnRadius = 20;

    /// <summary>
    /// -1 marks the value as not yet measured. The first read caches the world distance from the
    /// hex origin to its east neighbour, which is the world length of one hex step.
    /// </summary>
    private float _worldPerHexUnit = -1;
    public float worldPerHexUnit
    {
        get
        {
            if (_worldPerHexUnit < 0)
            {
                _worldPerHexUnit = Vector3.Distance(Map[PointyHexPoint.Zero], Map[PointyHexPoint.East]);
            }
            return _worldPerHexUnit;
        }
    }

    public PointyHexPoint GetPoint(Vector3 position)
    {
        return Map[position];
    }

    public Vector3 GetPosition(PointyHexPoint point)
    {
        return Map[point];
    }

    public bool ContainsAndNotEdge(Vector3 position)
    {
        // Contains is checked first, so the edge test only runs for points inside the grid.
        return Contains(position) && !IsEdge(position);
    }

    public bool IsEdge(PointyHexPoint point)
    {
        return GridModel[point].IsEdge();
    }

    public bool IsEdge(Vector3 position)
    {
        return IsEdge(GetPoint(position));
    }

    public bool Contains(PointyHexPoint point)
    {
        return GridModel.Contains(point);
    }

    public bool Contains(Vector3 position)
    {
        return Contains(GetPoint(position));
    }

    public bool IsBaseOf(PlayerController player)
    {
        return IsBaseOf(player, player.headPoint);
    }

    public bool IsBaseOf(PlayerController player, PointyHexPoint point)
    {
        // Rejects points outside the grid before the model is indexed.
        if (!GridModel.Contains(point))
        {
            return false;
        }

        return GridModel[point].IsBaseOf(player);
    }

    /// <summary>
    /// Gives the main player's head offset from the map-bounds centre, passed through DivideTo with
    /// the bounds size. Update sends it to the minimap every frame.
    /// </summary>
    public Vector2 playerRelativePosition
    {
        get
        {
            Vector2 position = mainPlayer.headPosition - mapBounds.center;

            return position.DivideTo(mapBounds.size);
        }
    }

    #region Generate Map Edge and Colliders

    /// <summary>
    /// Lazy: each yielded point is already marked as TileModel_Edge when the consumer receives it.
    /// GetMapEdgePoints stops at tiles that are already edges, so this marking is what keeps its
    /// recursive walk from bouncing between neighbours forever.
    /// </summary>
    private IEnumerable<PointyHexPoint> InitMapEdgePoints()
    {
        foreach (var edgePoint in GetMapEdgePoints())
        {
            GridModel[edgePoint] = new TileModel_Edge();
            yield return edgePoint;
        }
    }

    /// <summary>
    /// Keeps only the corners of the border walk: points where the step into them differs from the
    /// step out of them. The walk order is treated as a closed loop, so the first point's incoming
    /// step is taken from the last point. In a straight run A, B, C, B is skipped because B-A
    /// equals C-B.
    /// </summary>
    private IEnumerable<PointyHexPoint> InitMapEdgeControlPoints()
    {
        var edgePoints = InitMapEdgePoints().ToArray();

        var previousPoint = edgePoints.First();

        var previousDirection = edgePoints.First() - edgePoints.Last();

        foreach (var currentPoint in edgePoints.Skip(1))
        {
            var currentDirection = currentPoint - previousPoint;

            if (!currentDirection.Equals(previousDirection))
            {
                yield return previousPoint;
            }

            previousPoint = currentPoint;

            previousDirection = currentDirection;
        }

        // Closes the loop by testing the last point, comparing its step into the first point with
        // its incoming step.
        if (!(edgePoints.First() - previousPoint).Equals(previousDirection))
        {
            yield return previousPoint;
        }
    }

    private PointyHexPoint[] _mapEdgeControlPoints;

    /// <summary>
    /// Cached after the first walk and rebuilt only while null or empty. Reset nulls it so that the
    /// next read walks the border again.
    /// </summary>
    public PointyHexPoint[] mapEdgeControlPoints
    {
        get
        {
            if (_mapEdgeControlPoints.IsNullOrEmpty())
            {
                _mapEdgeControlPoints = InitMapEdgeControlPoints().ToArray();
            }

            return _mapEdgeControlPoints;
        }
    }

    private IEnumerable<Vector2> MapEdgeColliderPoints()
    {
        // Each corner's world position becomes a collider vertex; the implicit conversion to
        // Vector2 drops z.
        foreach (var point in mapEdgeControlPoints)
        {
            yield return Map[point];
        }
    }

    /// <summary>
    /// Centred on the world origin and sized in InitGrid from one grid corner.
    /// </summary>
    private Bounds mapBounds;

    public MinimapController minimapController;

    public int originalTotalAvailablePoints { get; private set; }

    //all available initial points
    public HashSet<PointyHexPoint> availableInitialPoints;

    /// <summary>
    /// Starts as a no-op, so it can be invoked without a null check. Terminate invokes it with the
    /// whole free set after a player's tiles are returned.
    /// </summary>
    public static Action<HashSet<PointyHexPoint>> onAvailableInitialPointsIncrease = a => { };

    /// <summary>
    /// Fraction of the original free tiles still free; for example, 500 of 1000 gives 0.5.
    /// FindSpawnPoint scales its attempt cap by this.
    /// </summary>
    private float availablePointPercent
    {
        get { return (float) availableInitialPoints.Count / originalTotalAvailablePoints; }
    }

    /// <summary>
    /// Both callbacks start as no-ops so they can be invoked without null checks. They receive
    /// per-batch totals from AssignOwnership.
    /// </summary>
    private Action<int> onOwnershipsSwitched = a => { };

    private Action<int> onKillsByOccupation = a => { };

    public MapEdgesController mapEdgesController;

    /// <summary>
    /// Order matters: building the edge colliders walks the border and writes TileModel_Edge into
    /// it. Only after that are the free tiles collected as those whose model is still null, so edge
    /// tiles never become spawn tiles. The map centre passed on is the world position of the hex
    /// origin.
    /// </summary>
    public override void InitGrid()
    {
        base.InitGrid();

        // Configure map edge colliders from the edge control points
        mapEdgesController.ConfigureMapEdges(MapEdgeColliderPoints().ToArray(), Map[PointyHexPoint.Zero]);

        // All available initial points map is based on current grid model pool
        availableInitialPoints = new HashSet<PointyHexPoint>(GridModel.Where(p => GridModel[p] == null));

        //remember the original count of available points
        originalTotalAvailablePoints = availableInitialPoints.Count;

        CustomDebug.Log("originalTotalAvailablePoints: " + originalTotalAvailablePoints);

        // The x of the corner hex at (Size-1, 0) is used for both the width and the height of the
        // bounds.
        var cornerPosition = Map[new PointyHexPoint(GridBuilder.Size - 1, 0)];

        mapBounds = new Bounds(Vector3.zero, new Vector3(cornerPosition.x, cornerPosition.x));
    }

    #endregion

    #region Find Init Map Edge Point

    /// <summary>
    /// Starts from a random grid point and steps north-east until it reaches a point with at least
    /// one neighbour outside the grid, which makes it a border tile.
    /// </summary>
    private PointyHexPoint FindFirstMapEdgePoint()
    {
        var newMapPoint = GridModel.RandomOne();
        var step = PointyHexPoint.NorthEast;
        while (!newMapPoint.GetNeighbors().Any(p => !GridModel.Contains(p)))
        {
            newMapPoint += step;
        }

        return newMapPoint;
    }

    private IEnumerable<PointyHexPoint> GetMapEdgePoints()
    {
        return GetMapEdgePoints(FindFirstMapEdgePoint());
    }

    /// <summary>
    /// Depth-first recursion. It stops outside the grid, at tiles already marked as edges, and at
    /// points with no neighbour outside the grid, so it spreads only along the one-tile border
    /// ring. Its depth grows with the border's length.
    /// </summary>
    private IEnumerable<PointyHexPoint> GetMapEdgePoints(PointyHexPoint point)
    {
        if (!GridModel.Contains(point))
        {
            yield break;
        }

        if (GridModel[point].IsEdge())
        {
            yield break;
        }

        if (!point.GetNeighbors().Any(p => !GridModel.Contains(p)))
        {
            yield break;
        }

        yield return point;

        foreach (var neighbor in point.GetNeighbors())
        {
            foreach (var p in GetMapEdgePoints(neighbor))
            {
                yield return p;
            }
        }
    }

    #endregion

    public void ApplyTrailPoint(PointyHexPoint point)
    {
        // If several players' trails contain the point, the last matching player in allPlayers
        // sets the colour.
        foreach (var player in playerPoolController.allPlayers)
        {
            if (player.IsTrail(point))
            {
                GetSpriteCell(point).ApplyColor(player.trailColor);
            }
        }
    }

    public bool IsMapEdgePoint(PointyHexPoint point)
    {
        if (!GridModel.Contains(point))
        {
            return false;
        }

        return GridModel[point].IsEdge();
    }

    public bool IsBaseEdgeOf(PlayerController player, PointyHexPoint point)
    {
        // IsBaseOf returns false outside the grid, so base tiles next to the map boundary also
        // count as base edge.
        if (!IsBaseOf(player, point))
        {
            return false;
        }

        // A base point counts as a base edge when any neighbour is not in the player's base.
        return point.GetNeighbors().Any(p => !IsBaseOf(player, p));
    }

    /// <summary>
    /// Same search as FindEdgePath but built with the map-search node controller. It returns the
    /// grid points of the path found from start to end with a Euclidean heuristic.
    /// </summary>
    public IEnumerable<PointyHexPoint> FindPath(PlayerController player, PointyHexPoint startEdgePoint,
        PointyHexPoint endEdgePoint)
    {
        var searchController = new PointyHexPointMapSearchNodeController(this, player);

        var startSearchNode = searchController.CreateNode(startEdgePoint);

        var endSearchNode = searchController.CreateNode(endEdgePoint);

        return startSearchNode.FindPath(endSearchNode, HeuristicType.Euclidean).Select(node => node.point);
    }

    private IEnumerable<PointyHexPoint> FindEdgePath(PlayerController player, PointyHexPoint startEdgePoint,
        PointyHexPoint endEdgePoint)
    {
        var searchController = new PointyHexPointSearchNodeController(this, player);

        var startSearchNode = searchController.CreateNode(startEdgePoint);

        var endSearchNode = searchController.CreateNode(endEdgePoint);

        return startSearchNode.FindPath(endSearchNode, HeuristicType.Euclidean).Select(node => node.point);
    }

    public int Fill(PlayerController player, HashSet<PointyHexPoint> trailPoints, PointyHexPoint startInsidePoint,
        PointyHexPoint endInsidePoint)
    {
        // An empty or null trail claims nothing and reports zero tiles.
        if (trailPoints.IsNullOrEmpty())
        {
            //nothing to fill
            return 0;
        }

        //find the path, add it to the trail points
        var edgePath = FindEdgePath(player, startInsidePoint, endInsidePoint);

        // Adds the path between the two inside points to the trail, closing it into a ring. This
        // changes the caller's set.
        trailPoints.UnionWith(edgePath);

        //find inside points

        //trailPoints is a hexagon structure, inside points are enclosed by trailPoints

        var insidePointsWithoutPlayerHomebase =
            new HashSet<PointyHexPoint>(trailPoints.InsidePoints());
        // The player's own homebase is removed, so the returned count and the occupation cover
        // only newly gained tiles.
        insidePointsWithoutPlayerHomebase.ExceptWith(player.homebase);

        AddOccupation(player, insidePointsWithoutPlayerHomebase);

        if (player.isMainPlayer)
        {
            DarkTonic.MasterAudio.MasterAudio.PlaySound("fill");
        }

        return insidePointsWithoutPlayerHomebase.Count;
    }

    /// <summary>
    /// Only one subscriber player is kept, and a later call replaces it. Handlers, however, are
    /// added with += and accumulate until UnsubscribeEnemyEvents resets them to no-ops.
    /// </summary>
    public void SubscribeOwnershipSwitched(PlayerController subscribePlayer, Action<int> ownershipsSwitchedAction)
    {
        ownershipSwitchedSubscribePlayer = subscribePlayer;
        onOwnershipsSwitched += ownershipsSwitchedAction;
    }

    public void SubscribeKillsByOccupation(PlayerController subscribePlayer, Action<int> killsByOccupationAction)
    {
        playerKilledSubscribePlayer = subscribePlayer;
        onKillsByOccupation += killsByOccupationAction;
    }

    public void UnsubscribeEnemyEvents()
    {
        ownershipSwitchedSubscribePlayer = null;
        playerKilledSubscribePlayer = null;

        onOwnershipsSwitched = a => { };
        onKillsByOccupation = a => { };
    }

    /// <summary>
    /// Writes each point's resulting tile back into the model while counting ownership switches and
    /// collecting killed players. Each subscribed callback then fires once with its totals, and
    /// only when toPlayer is the subscribed player.
    /// </summary>
    private PlayerController[] AssignOwnership(IEnumerable<PointyHexPoint> newPoints, PlayerController toPlayer)
    {
        var ownershipSwitchedCount = 0;

        var killedPlayers = new List<PlayerController>();

        foreach (var point in newPoints)
        {
            GridModel[point] = AssignOwnership(
                point, toPlayer,
                fromPlayer => { ownershipSwitchedCount++; },
                killedPlayer => { killedPlayers.Add(killedPlayer); }
            );
        }

        if (toPlayer == ownershipSwitchedSubscribePlayer)
        {
            onOwnershipsSwitched(ownershipSwitchedCount);
        }

        if (toPlayer == playerKilledSubscribePlayer)
        {
            onKillsByOccupation(killedPlayers.Count);
        }

        return killedPlayers.ToArray();
    }

    /// <summary>
    /// A null tile becomes a new normal tile for toPlayer. Edge tiles are returned unchanged and
    /// are not recoloured.
    /// </summary>
    private TileModel AssignOwnership(PointyHexPoint point, PlayerController toPlayer,
        Action<PlayerController> ownershipSwitchedAction, Action<PlayerController> playerKilledAction)
    {
        var beforeFill = GridModel[point];

        if (beforeFill == null)
        {
            beforeFill = new TileModel_Normal(toPlayer);
        }
        else if (beforeFill.type == TileType.Edge)
        {
            return beforeFill;
        }

        // Every tile that is neither null nor an edge must be a TileModel_Normal; any other type
        // makes this cast throw.
        var tileModel_Normal = (TileModel_Normal) beforeFill;

        if (tileModel_Normal.playerOccupied == null)
        {
            tileModel_Normal.playerOccupied = toPlayer;
        }
        else if (tileModel_Normal.playerOccupied != toPlayer)
        {
            //remove the point from killedPlayer's homebase
            tileModel_Normal.playerOccupied.homebase.Remove(point);

            //if killedPlayer has no other point left
            if (tileModel_Normal.playerOccupied.homebase.IsEmpty())
            {
                playerKilledAction(tileModel_Normal.playerOccupied);
            }

            //assign new ownership
            ownershipSwitchedAction(tileModel_Normal.playerOccupied);
            tileModel_Normal.playerOccupied = toPlayer;
        }

        //Apply new color
        ApplyTileModelAtPoint(point, beforeFill);

        return beforeFill;
    }

    private void AddOccupation(PlayerController toPlayer, IEnumerable<PointyHexPoint> newPoints)
    {
        // Ownership is assigned before toPlayer's homebase grows, so victims lose the tiles first.
        // The claimed points also leave the free spawn pool. Kills are carried out after the
        // dashboard update.
        var killedPlayers = AssignOwnership(newPoints, toPlayer);
        toPlayer.homebase.Add(newPoints);
        availableInitialPoints.ExceptWith(newPoints);

        Singleton<GameManager>.Instance.UpdateDashboard();

        if (toPlayer.isMainPlayer)
        {
            Singleton<GameManager>.Instance.ShowPlayerHalo(newPoints.Count());
        }

        foreach (var killedPlayer in killedPlayers)
        {
            toPlayer.Kill(killedPlayer, PlayerStatusType.Dead_BaseGone);
        }
    }

    private void ClearGridPoints(IEnumerable<PointyHexPoint> points)
    {
        foreach (var point in points)
        {
            // Frees the tile and redraws the cell with a null model.
            GridModel[point] = null;
            ApplyTileModelAtPoint(point);
        }
    }

    #region Main Player Share

    /// <summary>
    /// Frames the map camera on the main player's homebase for a share image. The box's larger side
    /// plus 50 world units sets the view width; for example, 120 by 80 gives 170. The view is
    /// centred on the box's middle, the grid is redrawn with the homebase bases for that camera,
    /// and the captured texture goes to ShareManager.
    /// </summary>
    private void GenerateMainPlayerHomebase()
    {
        var boundingBox = new PointyHexPointBoundingBox(mainPlayer.homebase);

        boundingBox.ProcessCartesianPoints();

        var minX = Map[boundingBox.minX];
        var maxX = Map[boundingBox.maxX];
        var minY = Map[boundingBox.minY];
        var maxY = Map[boundingBox.maxY];

        var width = maxX.x - minX.x;
        var height = maxY.y - minY.y;

        var maxWidth = width;

        if (width < height)
        {
            maxWidth = height;
        }

        maxWidth += 50;

        var position = new Vector3(minX.x + width / 2, minY.y + height / 2);

        var camera = mapCameraController.SetupMapCamera(position, maxWidth, 1.1f);

        GridBuilder.RefreshGrid(camera, Vector2.zero, mainPlayer.homebase.bases);

        Singleton<ShareManager>.Instance.mapTexture = mapCameraController.GetMapTexture();
    }

    #endregion

    public void Terminate(PlayerController player)
    {
        // For the main player, the snapshot is taken first, while the homebase tiles are still on
        // the grid.
        if (player == mainPlayer)
        {
            GenerateMainPlayerHomebase();
        }

        if (!player.trailPoints.IsNullOrEmpty())
        {
            // Redraws trail cells from their stored tile model, which replaces the trail colour.
            // Points outside the grid are skipped.
            foreach (var point in player.trailPoints)
            {
                if (!GridModel.Contains(point))
                {
                    continue;
                }

                ApplyTileModelAtPoint(point);
            }
        }

        // Homebase tiles are cleared and added back to the free pool, and then the listeners
        // receive the enlarged set.
        ClearGridPoints(player.homebase);

        availableInitialPoints.UnionWith(player.homebase);

        onAvailableInitialPointsIncrease(availableInitialPoints);
    }

    private PlayerController mainPlayer
    {
        get { return playerPoolController.mainPlayer; }
    }

    public PointyHexPoint mainPlayerPoint
    {
        get { return Map[mainPlayer.headPosition]; }
    }

    public SpriteCell GetSpriteCell(PointyHexPoint point)
    {
        return GridBuilder.GetActiveCell(point) as SpriteCell;
    }

    private void ApplyTileModelAtPoint(PointyHexPoint point)
    {
        ApplyTileModelAtPoint(point, GridModel[point]);
    }

    private void ApplyTileModelAtPoint(PointyHexPoint point, TileModel model)
    {
        GetSpriteCell(point).ApplyModel(model).Animate(model);
    }

    #region Init Player Occupation

    /// <summary>
    /// Refuses if any homebase point is outside the grid or already holds a tile, whether edge or
    /// owned. Otherwise it claims all of them through AddOccupation.
    /// </summary>
    private bool InitiateHomebase(PlayerController player)
    {
        var playerPoint = Map[player.initialPosition];

        var homebase = playerPoint.GetHomeBase(player.initialRadius);

        if (homebase.Any(p => !GridModel.Contains(p) || GridModel[p] != null))
        {
            return false;
        }

        AddOccupation(player, homebase);

        return true;
    }

    #endregion

    public VectorPoint Dimensions
    {
        get { return GridBuilder.Dimensions; }
    }

    private void Reset()
    {
        _mapEdgeControlPoints = null;
    }

    public void OnGameOver()
    {
        Reset();

        GridBuilder.Reset();

        GridBuilder.RefreshGrid();

        Singleton<GameManager>.Instance.GameOverComplete();
    }

    #region Generate Players

    /// <summary>
    /// Picks a random point within a radius of 20 around the origin and uses its rounded x and y
    /// directly as hex coordinates. lastPlayerPosition is then set so that Update's refresh
    /// distance counts from the spawn.
    /// </summary>
    private void InitiateMainPlayer()
    {
        var initPoint = UnityEngine.Random.insideUnitCircle * mainPlayerSpawnRadius;
        var initMapPoint = new PointyHexPoint(
            Mathf.RoundToInt(initPoint.x),
            Mathf.RoundToInt(initPoint.y)
        );

        InitiatePlayer(mainPlayer, initMapPoint);

        lastPlayerPosition = mainPlayer.headPosition;
    }

    private void InitiatePlayer(PlayerController player, PointyHexPoint initPoint)
    {
        // initialPosition must be set before InitiateHomebase, which maps it back to a grid point,
        // and before player.Initiate.
        player.initialPosition = Map[initPoint];

        InitiateHomebase(player);

        player.Initiate();
    }

    /// <summary>
    /// Returns false without placing the player when no spawn point passes the checks within the
    /// attempt cap.
    /// </summary>
    public bool InitiatePlayer(PlayerController player)
    {
        PointyHexPoint spawnPoint;
        if (!FindSpawnPoint(player, out spawnPoint))
        {
            return false;
        }

        InitiatePlayer(player, spawnPoint);

        return true;
    }

    private bool IsValidInitialLocation(PlayerController player, PointyHexPoint initialPoint)
    {
        // Same rule as InitiateHomebase: every homebase point must be inside the grid and empty.
        return !PointyHexPointExtension.GetHomeBase(initialPoint, player.initialRadius)
            .Any(p => !GridModel.Contains(p) || GridModel[p] != null);
    }

    private bool IsValidInitialDistance(PlayerController player, PointyHexPoint initialPoint)
    {
        foreach (var anotherPlayer in playerPoolController.allPlayers)
        {
            //skip same player
            if (anotherPlayer.Equals(player))
            {
                continue;
            }

            // Distance is the Cartesian length of the hex offset from the other player's head. It
            // is compared with the other player's minimumHexDistance, not with the spawning
            // player's.
            var hexDistance = (anotherPlayer.headPoint - initialPoint).ToCartesian().magnitude;

            if (hexDistance < anotherPlayer.minimumHexDistance)
            {
                return false;
            }
        }

        return true;
    }

    private bool FindSpawnPoint(PlayerController player, out PointyHexPoint newPoint)
    {
        //avoid while true stuck
        var whileCount = 0;
        // The attempt cap shrinks as the map fills; for example, 25% free gives 500. The counter
        // is checked before validity, so at most the cap's number of samples are tested. On
        // failure, newPoint holds the last rejected sample.
        var whileLimit = (int) (2000 * availablePointPercent);

        do
        {
            newPoint = availableInitialPoints.RandomOne();

            whileCount++;
            if (whileCount > whileLimit)
            {
                return false;
            }
        } while (!IsValidInitialLocation(player, newPoint) || !IsValidInitialDistance(player, newPoint));

        return true;
    }

    #endregion

    public void OnPlay()
    {
        InitiateMainPlayer();

        // AI players are placed in pool order, and the first failure stops placement of all
        // remaining AI players.
        foreach (var player in playerPoolController.aiPlayers)
        {
            if (!InitiatePlayer(player))
            {
                CustomDebug.LogWarning("Unable to place player");
                break;
            }
        }

        GridBuilder.RefreshGrid();

        Singleton<GameManager>.Instance.UpdateDashboard();
    }

    private Vector2 lastPlayerPosition;

    private void Update()
    {
        // The grid is refreshed only after the main player moves more than the threshold since the
        // last refresh; the minimap marker is updated every frame.
        if (Vector2.Distance(lastPlayerPosition, mainPlayer.headPosition)
            > GameSettings.distanceThreshold)
        {
            GridBuilder.RefreshGrid();
            lastPlayerPosition = mainPlayer.headPosition;
        }

        minimapController.AssignPlayerRelativePosition(playerRelativePosition);
    }


    public MapCameraController mapCameraController;

    public PlayerPoolController playerPoolController;

    /// <summary>
    /// Player whose occupations fire onOwnershipsSwitched; null means no one's do.
    /// </summary>
    private PlayerController ownershipSwitchedSubscribePlayer;

    /// <summary>
    /// Player whose occupations fire onKillsByOccupation; null means no one's do.
    /// </summary>
    private PlayerController playerKilledSubscribePlayer;
}
