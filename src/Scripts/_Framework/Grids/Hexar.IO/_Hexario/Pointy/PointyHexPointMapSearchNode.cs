/*
 * Pathfinding nodes over one player's hex map. The controller wraps the MapController and
 * PlayerController, supplies world positions and grid checks, and caches one node per point.
 * During a search, a node's neighbors leave out points outside the grid model and points that are
 * part of the player's base.
 */
using System;
using System.Collections.Generic;
using Gamelogic.Grids;
using UnityEngine;

public class PointyHexPointMapSearchNodeController
{
	public readonly MapController mapController;
	public readonly PlayerController player;
	public readonly LookupTable<PointyHexPoint, PointyHexPointMapSearchNode> nodeLookup;

	public PointyHexPointMapSearchNodeController(MapController mapController, PlayerController player)
	{
		this.mapController = mapController;
		this.player = player;
		nodeLookup = new LookupTable<PointyHexPoint, PointyHexPointMapSearchNode>();
	}

	public Vector2 WorldCoordinate(PointyHexPoint point)
	{
		return mapController.Map[point];
	}

	public bool GridContains(PointyHexPoint point)
	{
		return mapController.GridModel.Contains(point);
	}

	public bool IsBase(PointyHexPoint point)
	{
		return player.IsBase(point);
	}

	public PointyHexPointMapSearchNode CreateNode(PointyHexPoint point)
	{
		// Reusing the cached node keeps one instance per point, so estimates set on it persist
		// when a search revisits that point. Nothing in this class clears the cache.
		var node = nodeLookup.Lookup(point);
		if (node == null)
		{
			node = new PointyHexPointMapSearchNode(point, this);
			nodeLookup.AddKeyValuePair(point, node);
		}

		return node;
	}
}

public class PointyHexPointMapSearchNode : SearchNode<PointyHexPointMapSearchNode>
{
	public readonly PointyHexPoint point;
	public readonly PointyHexPointMapSearchNodeController searchNodeController;

	public PointyHexPointMapSearchNode(PointyHexPoint point, PointyHexPointMapSearchNodeController searchNodeController)
	{
		this.point = point;
		this.searchNodeController = searchNodeController;
	}

	public override Vector2 coordinate
	{
		// The position is read from the map on every access rather than stored.
		get { return searchNodeController.WorldCoordinate(point); }
	}

	public override IEnumerable<PointyHexPointMapSearchNode> neighbors
	{
		get
		{
			foreach (var neighbor in point.GetNeighbors())
			{
				if (!searchNodeController.GridContains(neighbor))
				{
					continue;
				}

				if (searchNodeController.IsBase(neighbor))
				{
					continue;
				}

				yield return searchNodeController.CreateNode(neighbor);
			}
		}
	}

	public override string ToString()
	{
		return string.Format("[point: {0} coordinate: {1} forward: {2} backward: {3}]", point, coordinate, fEstimate,
			bEstimate);
	}

	public override bool Equals(object obj)
	{
		// Equality and hashing depend only on the point, which matches the one-node-per-point
		// cache.
		return this.TypeCheck<PointyHexPointMapSearchNode>(obj, other => point.Equals(other.point));
	}

	public override int GetHashCode()
	{
		// This seed of 29 differs from the 27 used by PointyHexPointSearchNode, but the result
		// still depends only on the point.
		var hash = 29;

		hash = 13 * hash + point.GetHashCode();

		return hash;
	}
}
