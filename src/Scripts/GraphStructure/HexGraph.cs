using Gamelogic.Grids;
using System.Collections.Generic;
using System;
using System.Linq;

public static class HexGraphExtension {

	/// <summary>
	/// Recursive depth-first flood. It ends only because assignNodeAction makes the lookup stop
	/// returning Undefine for that point, and its depth can grow with the region's area.
	/// </summary>
	public static void SpawnHexGraphNodeState(PointyHexPoint startPoint, Action<PointyHexPoint> assignNodeAction, Func<PointyHexPoint, GraphNodeState> pointLookupFunc) {

		//For each of the current node's neighbours
		foreach(var point in startPoint.GetNeighbors()) {
			//continue if the node is already defined or tried.
			GraphNodeState state = pointLookupFunc(point);
			if (state != GraphNodeState.Undefine) {
				continue;
			}

			// Assign the node as the start point's state
			assignNodeAction(point);
			// Check all neighbor nodes
			SpawnHexGraphNodeState(point, assignNodeAction, pointLookupFunc);
		}
	}

	/// <summary>
	/// Yields every cell in the buffered box that the flood did not mark Outside, edge cells
	/// included.
	/// </summary>
	public static IEnumerable<PointyHexPoint> InsidePoints(this HashSet<PointyHexPoint> edgePoints) {
		if (edgePoints.IsNullOrEmpty ()) {
			yield break;
		}

		// These sentinels assume that coordinates fit in the 16-bit range.
		int maxX = Int16.MinValue;
		int minX = Int16.MaxValue;
		int maxY = Int16.MinValue;
		int minY = Int16.MaxValue;

		//Let's see how big the board is by iterating over all nodes.
		foreach(var point in edgePoints) {
			if (point.X < minX) {
				minX = point.X;
			}
			if (point.X > maxX) {
				maxX = point.X;
			}
			if (point.Y < minY) {
				minY = point.Y;
			}
			if (point.Y > maxY) {
				maxY = point.Y;
			}
		}

		// buffer 
		PointyHexPoint maxPoint = new PointyHexPoint (maxX + 1, maxY + 1);
		// The one-cell margin links the outside all the way round the shape and puts maxPoint off
		// every edge, so it is a valid flood start.
		PointyHexPoint minPoint = new PointyHexPoint (minX - 1, minY - 1);

		// For example, X values from 2 to 5 buffer to 1..6, giving 6 columns.
		int totalRow = maxPoint.Y - minPoint.Y + 1;
		int totalCol = maxPoint.X - minPoint.X + 1;

		// create map
		GraphNodeState[,] map = new GraphNodeState[totalRow, totalCol];

		// draw edge
		foreach(var point in edgePoints) {
			map [point.Y - minPoint.Y, point.X - minPoint.X] = GraphNodeState.Edge;
		}

		// fill buffer outside and let it flood outside
		map [totalRow - 1, totalCol - 1] = GraphNodeState.Outside;
		SpawnHexGraphNodeState (maxPoint, 
			outsidePoint => { 
				int col = outsidePoint.X - minPoint.X;
				int row = outsidePoint.Y - minPoint.Y;
				map[row,col] = GraphNodeState.Outside;
			}, 
			lookupPoint => {
				int col = lookupPoint.X - minPoint.X;
				int row = lookupPoint.Y - minPoint.Y;

				// Neighbours beyond the buffered box count as Outside, so the flood never leaves
				// the map.
				if (col < 0 || 
					col >= totalCol || 
					row < 0 || 
					row >= totalRow)  {
					return GraphNodeState.Outside;
				}
				return map[row, col];
			});

		// The remaining Inside things are what we want
		for (int row = 0; row < totalRow; ++row) {
			for (int col = 0; col < totalCol; ++col) {
				if (map [row, col] == GraphNodeState.Outside) continue;

				yield return new PointyHexPoint (col + minPoint.X, row + minPoint.Y);
			}
		}
	}
}

public class HexGraph {

	private readonly PointyHexPoint maxPoint;
	private readonly PointyHexPoint minPoint;
	public readonly HashSet<PointyHexPoint> edgePoints;
	private LookupTable<PointyHexPoint, HexGraphNode> lookupTable;
	private IEnumerable<PointyHexPoint> _insidePoints;

	public HexGraph (IEnumerable<PointyHexPoint> points)
		:this(new HashSet<PointyHexPoint>(points)) { }
		
	public HexGraph (HashSet<PointyHexPoint> points) {
		// The caller's set is kept by reference. Later changes alter edgePoints and allPoints, but
		// not the bounds or an already cached insidePoints.
		this.edgePoints = points;
		// With no points, the bounds stay at their defaults and insidePoints is empty.
		if (points.IsNullOrEmpty ()) {
			return;
		}
		PointyHexPointBoundingBox boundingBox = new PointyHexPointBoundingBox (points);
		boundingBox.ProcessPoints(); 

		// buffer outside 1 rows north and east
		maxPoint = new PointyHexPoint (boundingBox.maxX.X + 1, boundingBox.maxY.Y + 1);

		// buffer outside 1 rows south and west
		minPoint = new PointyHexPoint (boundingBox.minX.X - 1, boundingBox.minY.Y - 1);
	}

	#region Private helper methods
	private void SpawnHexGraphNodeState(HexGraphNode startNode, Action<HexGraphNode> assignNodeAction) {

		// For each of the current node's neighbours
		foreach(PointyHexPoint point in startNode.point.GetNeighbors()) {
			// Points outside the buffered box have no node.
			var nextNode = lookupTable.Lookup (point);
			//continue if the node doesn't exist.
			if (null == nextNode) {
				continue;
			}

			//continue if the node is already defined or tried.
			if (nextNode.state != GraphNodeState.Undefine) {
				continue;
			}

			// Assign the node as the start point's state
			nextNode.state = startNode.state;
			assignNodeAction (nextNode);
			// Check all neighbor nodes
			SpawnHexGraphNodeState (nextNode, assignNodeAction);
		}
	}

	private   IEnumerable<PointyHexPoint> CalculateInsidePoints () {
		if (edgePoints.IsNullOrEmpty ()) {
			return new PointyHexPoint[]{ };
		}
		lookupTable = new LookupTable<PointyHexPoint, HexGraphNode> ();

		// Buffer outer-most node
		HexGraphNode startNode = new HexGraphNode (maxPoint, GraphNodeState.Outside);

		//create outer node set
		HashSet<HexGraphNode> outsideNodes = new HashSet<HexGraphNode>() {
			startNode
		};

		// Filling all nodes with type either Edge or Undefine
		for (int y = minPoint.Y; y <= maxPoint.Y; ++y) {
			for (int x = minPoint.X; x <= maxPoint.X; ++x) {
				PointyHexPoint point = new PointyHexPoint (x, y);
				HexGraphNode node = null;

				// Init node with correct GraphNodeState
				if (edgePoints.Contains (point)) {
					node = new HexGraphNode (point, GraphNodeState.Edge);
				}
				else {
					node = new HexGraphNode (point, GraphNodeState.Undefine);
				}
				lookupTable.AddKeyValuePair (point, node);
			}
		}

		// Spawn star - in otherword - let it flood from the outeredge in!
		SpawnHexGraphNodeState (startNode, n => outsideNodes.Add(n));

		// remove all the outer nodes and edge nodes
		lookupTable.RemoveKeys (outsideNodes.Select (g => g.point));
		lookupTable.RemoveKeys (edgePoints);
		// Whatever remains was neither reached from outside nor an edge. The query is deferred
		// over the Table value read here, so clearing the field later does not affect it.
		return lookupTable.Table.Select (v => v.Value.point);
	}
	#endregion
	#region Public API
	public IEnumerable<PointyHexPoint> insidePoints {
		get {
			// Computed once and then cached.
			if(null == _insidePoints) {
				_insidePoints = CalculateInsidePoints();
				// Don't need it anymore.
				lookupTable = null;
			}
			return _insidePoints;
		}
	}

	public IEnumerable<PointyHexPoint> allPoints {
		get {
			// Edge points come first, then inside points; the inside points never include edges.
			foreach(PointyHexPoint point in edgePoints) {
				yield return point;
			}

			foreach(PointyHexPoint point in insidePoints) {
				yield return point;
			}
		}
	}
	#endregion // Public API

	public override string ToString ()
	{
		// Forces the inside points to be computed.
		return string.Format ("MaxPoint: {0}  MinPoint: {1}\nInsidePoints: {2}", maxPoint, minPoint, insidePoints.ToString<PointyHexPoint>(","));
	}
}
