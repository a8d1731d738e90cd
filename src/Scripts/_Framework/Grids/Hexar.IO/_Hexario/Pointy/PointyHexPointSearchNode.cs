/*
 * Uses the same one-node-per-point cache as the map search nodes, but neighbors are limited to
 * grid points that MapController reports as base edges of the player. As a result, a search stays
 * on that edge. Two comparers order nodes by their forward or backward estimate, one for each
 * direction of a search.
 */
using System;
using System.Collections.Generic;
using Gamelogic.Grids;
using UnityEngine;

public class PointyHexPointSearchNodeController
{
	public readonly MapController mapController;
	public readonly PlayerController player;
	public readonly LookupTable<PointyHexPoint, PointyHexPointSearchNode> nodeLookup;

	public PointyHexPointSearchNodeController(MapController mapController, PlayerController player)
	{
		this.mapController = mapController;
		this.player = player;
		nodeLookup = new LookupTable<PointyHexPoint, PointyHexPointSearchNode>();
	}

	public Vector2 WorldCoordinate(PointyHexPoint point)
	{
		return mapController.Map[point];
	}

	public bool GridContains(PointyHexPoint point)
	{
		return mapController.GridModel.Contains(point);
	}

	public bool IsBaseEdge(PointyHexPoint point)
	{
		return mapController.IsBaseEdgeOf(player, point);
	}

	public PointyHexPointSearchNode CreateNode(PointyHexPoint point)
	{
		// Returns the cached node for a point, and creates and stores one on the first request.
		var node = nodeLookup.Lookup(point);
		if (node == null)
		{
			node = new PointyHexPointSearchNode(point, this);
			nodeLookup.AddKeyValuePair(point, node);
		}

		return node;
	}
}

public class PointyHexPointSearchNode : SearchNode<PointyHexPointSearchNode>
{
	public readonly PointyHexPoint point;
	public readonly PointyHexPointSearchNodeController searchNodeController;

	public PointyHexPointSearchNode(PointyHexPoint point, PointyHexPointSearchNodeController searchNodeController)
	{
		this.point = point;
		this.searchNodeController = searchNodeController;
	}

	public override Vector2 coordinate
	{
		get { return searchNodeController.WorldCoordinate(point); }
	}

	public override IEnumerable<PointyHexPointSearchNode> neighbors
	{
		get
		{
			foreach (var neighbor in point.GetNeighbors())
			{
				if (!searchNodeController.GridContains(neighbor))
				{
					continue;
				}

				// This is the reverse of the map search filter: a neighbor is kept only if it is a
				// base edge of the player.
				if (!searchNodeController.IsBaseEdge(neighbor))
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
		return this.TypeCheck<PointyHexPointSearchNode>(obj, other => point.Equals(other.point));
	}

	public override int GetHashCode()
	{
		// This seed of 27 differs from the map search node's 29; like Equals, the result depends
		// only on the point.
		var hash = 27;

		hash = 13 * hash + point.GetHashCode();

		return hash;
	}
}

public class SearchNodeForwardComparer<T> : IComparer<T> where T : SearchNode<T>
{
	public int Compare(T node1, T node2)
	{
		// Sorts ascending, so the node with the smaller forward estimate comes first.
		return node1.fEstimate.CompareTo(node2.fEstimate);
	}
}

public class SearchNodeBackwardComparer<T> : IComparer<T> where T : SearchNode<T>
{
	public int Compare(T node1, T node2)
	{
		// Uses the same ascending order, but on the backward estimate.
		return node1.bEstimate.CompareTo(node2.bEstimate);
	}
}
