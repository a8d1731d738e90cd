/*
 * A set of hex points that fires onIncrease once for each Add call that actually grows the set.
 * Adding points that are already present, or removing points, fires nothing. Enumeration follows
 * the HashSet's order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Gamelogic.Grids;

public class Homebase : IEnumerable<PointyHexPoint> {
	public Action<Homebase> onIncrease = a => { };

	public HashSet<PointyHexPoint> bases { get; private set; }

	public int Count { get { return bases.Count; } }

	public Homebase() {
		bases = new HashSet<PointyHexPoint>();
	}

	public void Add(IEnumerable<PointyHexPoint> points) {
		var count = bases.Count;
		bases.UnionWith(points);
		if (bases.Count > count) {
			onIncrease(this);
		}
	}

	public void Remove(PointyHexPoint point) {
		bases.Remove(point);
	}

	public IEnumerator<PointyHexPoint> GetEnumerator() {
		return bases.GetEnumerator();
	}

	IEnumerator IEnumerable.GetEnumerator() {
		return GetEnumerator();
	}
}
