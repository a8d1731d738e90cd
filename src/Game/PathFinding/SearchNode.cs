/*
 * Base node for a bidirectional path search, with one set of links and one estimate for each
 * direction. A node gets its SearchNodeAlgorithmModel from the search that reaches it, and the
 * model supplies the heuristic estimates. Trace walks the parent links to build the path and marks
 * every node on it. Search state stays on the nodes until ClearPathInfo or Clear resets it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The constraint T : SearchNode&lt;T&gt; lets parents, neighbors and the self cast use the
/// concrete node type.
/// </summary>
public abstract class SearchNode<T> : ISearchNode where T : SearchNode<T>
{
    /// <summary>
    /// A negative value means not yet computed. ClearPathInfo resets it to -1.
    /// </summary>
    private float _fEstimate;

    private float _bEstimate;

    public abstract Vector2 coordinate { get; }

    public abstract IEnumerable<T> neighbors { get; }

    public SearchNode()
    {
        Clear();
    }

    /// <summary>
    /// Link toward the start, set by the forward search. Trace(false) also rewrites it.
    /// </summary>
    public T fParent { get; set; }

    /// <summary>
    /// Link toward the end, set by the backward search. Trace(true) also rewrites it.
    /// </summary>
    public T bParent { get; set; }

    public float fEstimate
    {
        get
        {
            // Computed once on first read and then cached. Without a model the getter returns -1.
            if (_fEstimate < 0f && algorithmModel != null)
            {
                _fEstimate = algorithmModel.fEstimate(this);
            }
            return _fEstimate;
        }
    }

    public float bEstimate
    {
        get
        {
            if (_bEstimate < 0f && algorithmModel != null)
            {
                _bEstimate = algorithmModel.bEstimate(this);
            }
            return _bEstimate;
        }
    }

    public bool isOccupied { get; set; }

    public bool isPath { get; set; }

    public SearchNodeAlgorithmModel<T> algorithmModel { get; set; }

    public bool isStartNode
    {
        get
        {
            return algorithmModel != null && ReferenceEquals(algorithmModel.startNode, this);
        }
    }

    public bool isEndNode
    {
        get
        {
            return algorithmModel != null && ReferenceEquals(algorithmModel.endNode, this);
        }
    }

    public void ClearPathInfo()
    {
        isPath = false;
        _fEstimate = -1f;
        _bEstimate = -1f;
        fParent = null;
        bParent = null;
        // Dropping the model also clears isStartNode and isEndNode.
        algorithmModel = null;
    }

    public void Clear()
    {
        isOccupied = false;
        ClearPathInfo();
    }

    private T self
    {
        get { return this as T; }
    }

    /// <summary>
    /// Recurses along one chain of parents. forward=true gives start..this and points each parent's
    /// bParent back down the chain; forward=false gives this..end and points each fParent back. A
    /// node with no parent in that direction returns just itself, so a fresh start node traced
    /// forward gives [start].
    /// </summary>
    public List<T> Trace(bool forward = true)
    {
        List<T> path = new List<T>();
        isPath = true;
        if (forward)
        {
            if (fParent == null)
            {
                return new List<T> { self };
            }
            fParent.bParent = self;
            path.AddRange(fParent.Trace(forward));
            path.Add(self);
        }
        else
        {
            if (bParent == null)
            {
                return new List<T> { self };
            }
            bParent.fParent = self;
            path.Add(self);
            path.AddRange(bParent.Trace(forward));
        }
        return path;
    }
}
