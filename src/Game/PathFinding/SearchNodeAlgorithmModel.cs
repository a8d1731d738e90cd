/*
 * Holds one search's start and end nodes and its heuristic, and gives nodes distance functions
 * toward each end.
 */
using System;

public class SearchNodeAlgorithmModel<T> where T : SearchNode<T>
{
    public readonly IHeuristicStrategy heuristicStrategy;

    public readonly T startNode;

    public readonly T endNode;

    public SearchNodeAlgorithmModel(T startNode, T endNode, HeuristicType heuristicType = HeuristicType.Euclidean)
    {
        this.startNode = startNode;
        // Attaching the model to both ends lets isStartNode, isEndNode and their estimates work
        // before the search reaches them.
        this.startNode.algorithmModel = this;
        this.endNode = endNode;
        this.endNode.algorithmModel = this;
        heuristicStrategy = HeuristicFactory.GetHeuristicStrategy(heuristicType);
    }

    /// <summary>
    /// Distance to the end node, used by the forward search. Each get returns a new closure.
    /// </summary>
    public Func<ISearchNode, float> fEstimate
    {
        get { return node => heuristicStrategy.Distance(node, endNode); }
    }

    /// <summary>
    /// Distance to the start node, used by the backward search.
    /// </summary>
    public Func<ISearchNode, float> bEstimate
    {
        get { return node => heuristicStrategy.Distance(node, startNode); }
    }
}
