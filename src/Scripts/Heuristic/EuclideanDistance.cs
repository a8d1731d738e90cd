/*
 * Straight-line distance between two nodes' coordinates.
 */
using UnityEngine;

public class EuclideanDistance : IHeuristicStrategy {
	#region implemented abstract members of HeuristicStrategy

	public HeuristicType heuristicType {
		get {
			return HeuristicType.Euclidean;
		}
	}

	public float Distance(ISearchNode currNode, ISearchNode endNode) {
		// default value if there is something wrong
		if (null == currNode || null == endNode) {
			// No real distance is negative, so -1 marks a null node.
			return -1;
		}

		return (endNode.coordinate - currNode.coordinate).magnitude;
	}
	#endregion
}
