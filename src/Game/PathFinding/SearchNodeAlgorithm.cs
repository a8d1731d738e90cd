/*
 * Runs a bidirectional search between two nodes. One frontier grows from the start along fParent
 * links, the other from the end along bParent links. Each frontier is a heap ordered by its own
 * comparer. Each loop pops one node from each heap. The search stops when a frontier reaches the
 * other end, or when a popped node has already been closed by the other side. The path is then
 * joined with SearchNode.Trace. If either heap runs empty the result is empty.
 */
using System.Collections.Generic;
using System.Linq;
using Hexario.DataStructure;

public static class SearchNodeAlgorithm
{
    /// <summary>
    /// Extension form: builds the model, which also attaches itself to both end nodes, then runs
    /// the search.
    /// </summary>
    public static IEnumerable<T> FindPath<T>(this T startNode, T endNode, HeuristicType heuristicType = HeuristicType.Euclidean) where T : SearchNode<T>
    {
        return FindPath(new SearchNodeAlgorithmModel<T>(startNode, endNode, heuristicType));
    }

    public static IEnumerable<T> FindPath<T>(SearchNodeAlgorithmModel<T> model) where T : SearchNode<T>
    {
        // A missing model or end node gives an empty sequence rather than an exception.
        if (model == null || model.startNode == null || model.endNode == null)
        {
            return new T[0];
        }

        T start = model.startNode;
        T end = model.endNode;

        BinaryHeap<T> forwardOpen = new BinaryHeap<T>(new SearchNodeForwardComparer<T>()) { start };
        HashSet<T> forwardClosed = new HashSet<T>();
        BinaryHeap<T> backwardOpen = new BinaryHeap<T>(new SearchNodeBackwardComparer<T>()) { end };
        HashSet<T> backwardClosed = new HashSet<T>();
        IEnumerable<T> path = new T[0];

        while (forwardOpen.Count > 0 && backwardOpen.Count > 0)
        {
            // Each side moves one step per iteration, so both frontiers grow at the same pace.
            T forwardNode = forwardOpen.RemoveRoot();
            forwardClosed.Add(forwardNode);
            T backwardNode = backwardOpen.RemoveRoot();
            backwardClosed.Add(backwardNode);

            // Also covers start == end: the first popped node is the end and traces to a
            // single-node path.
            if (forwardNode == end)
            {
                path = forwardNode.Trace(true);
                break;
            }
            if (backwardNode == start)
            {
                path = backwardNode.Trace(false);
                break;
            }

            // Except yields only neighbors not already closed on this side. Each one gets the
            // model so that its estimates can be computed for the heap.
            foreach (T neighbor in forwardNode.neighbors.Except(forwardClosed))
            {
                neighbor.algorithmModel = model;
                if (forwardOpen.AddUnique(neighbor))
                {
                    // A parent is set only when AddUnique reports an insert, so a node keeps the
                    // first parent that reached it.
                    neighbor.fParent = forwardNode;
                }
            }

            foreach (T neighbor in backwardNode.neighbors.Except(backwardClosed))
            {
                neighbor.algorithmModel = model;
                if (backwardOpen.AddUnique(neighbor))
                {
                    neighbor.bParent = backwardNode;
                }
            }

            // A popped node already closed by the opposite search is where the two frontiers meet.
            bool forwardMet = backwardClosed.Contains(forwardNode);
            bool backwardMet = forwardClosed.Contains(backwardNode);
            if (forwardMet || backwardMet)
            {
                if (forwardMet)
                {
                    // The meeting node is in the forward trace, so the backward half starts at its
                    // bParent and the node is not listed twice.
                    backwardNode = forwardNode.bParent;
                }
                else
                {
                    forwardNode = backwardNode.fParent;
                }
                // Both Trace calls run before Concat, so their parent rewrites are already done
                // when the result is enumerated.
                path = forwardNode.Trace(true).Concat(backwardNode.Trace(false));
                break;
            }
        }
        return path;
    }
}
