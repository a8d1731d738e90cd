/*
 * Casts the heuristic type to an index into a shared strategy array, so each enum value must match
 * its array position; out-of-range values get a new ManhattanDistance.
 */
using System.Linq;

public static class HeuristicFactory {
	public static readonly IHeuristicStrategy[] HeuristicStrategies = new IHeuristicStrategy[] {
		new ManhattanDistance (),new EuclideanDistance()};

	public static IHeuristicStrategy GetHeuristicStrategy(HeuristicType heuristicType) {
		IHeuristicStrategy strategy = HeuristicStrategies.ElementAtOrDefault ((int)heuristicType);
		if (null == strategy) {
			return new ManhattanDistance ();
		}

		return strategy;
	}
}
