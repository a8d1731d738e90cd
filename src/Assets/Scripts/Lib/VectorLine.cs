/*
 * An immutable 2D segment from start to end, printed as "start -> end".
 */
using UnityEngine;

public class VectorLine
{
	public readonly Vector2 start;
	public readonly Vector2 end;

	public VectorLine(Vector2 start, Vector2 end)
	{
		this.start = start;
		this.end = end;
	}

	public override string ToString()
	{
		return start + " -> " + end;
	}
}
