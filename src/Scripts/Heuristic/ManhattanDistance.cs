/*
 * Sums absolute x and y differences, e.g. (1,2) to (4,-2) gives 3+4=7; returns -1 if either node
 * is null.
 */
using UnityEngine;

public class ManhattanDistance : IHeuristicStrategy {
	#region implemented abstract members of HeuristicStrategy
	public HeuristicType heuristicType {
		get {
			return HeuristicType.Manhattan;
		}
	}

	public float Distance(ISearchNode currNode, ISearchNode endNode) {
		if (null == currNode || null == endNode) {
			return -1;
		}
		Vector2 delta = endNode.coordinate - currNode.coordinate;

		return Mathf.Abs (delta.x) + Mathf.Abs (delta.y);
	}
	#endregion
}
