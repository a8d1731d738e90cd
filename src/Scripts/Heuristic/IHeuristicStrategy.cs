/// <summary>
/// A heuristic reports its kind and gives a distance between two search nodes.
/// </summary>
public interface IHeuristicStrategy {
	HeuristicType heuristicType { get; }

	float Distance(ISearchNode currNode, ISearchNode endNode);
}
