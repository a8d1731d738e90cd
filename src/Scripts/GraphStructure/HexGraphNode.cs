/*
 * Pairs a grid point with its flood-fill state, which is Inside unless another state is given.
 */
using Gamelogic.Grids;

public class HexGraphNode { 

	public PointyHexPoint point;
	public GraphNodeState state;

	public HexGraphNode(PointyHexPoint point, GraphNodeState state = GraphNodeState.Inside) {
		this.point = point;
		this.state = state;
	}

	public override string ToString ()
	{
		return string.Format ("{0} : {1}", state, point);
	}
}
