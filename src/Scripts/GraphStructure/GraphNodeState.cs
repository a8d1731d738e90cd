/// <summary>
/// Four graph node states, with Undefine first so that it is the default value.
/// </summary>
public enum GraphNodeState {
	Undefine,
	Inside,
	Edge,
	Outside
}
