/// <summary>
/// Two distance heuristic kinds, Manhattan with the value 0 and Euclidean with 1.
/// </summary>
public enum HeuristicType {
	Manhattan,
	Euclidean
}
