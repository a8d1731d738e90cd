/*
 * Finds the points with the smallest and largest X and Y in a set of hex grid points, keeping the
 * whole point for each extreme. Call ProcessPoints or ProcessCartesianPoints before reading the
 * properties. ProcessCartesianPoints judges X by cartesian position instead of grid X.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using Gamelogic.Grids;

public class PointyHexPointBoundingBox
{
	IEnumerable<PointyHexPoint> points;
	
	public PointyHexPointBoundingBox(IEnumerable<PointyHexPoint> points) {
		this.points = points;
	}
	
	public PointyHexPoint minX { get; private set; }
	public PointyHexPoint maxX { get; private set; }
	public PointyHexPoint minY { get; private set; }
	public PointyHexPoint maxY { get; private set; }
	
	void Reset() {
		// These sentinels sit at the Int16 limits so that the first point replaces each of them.
		// With no points, they remain as the result.
		minX = new PointyHexPoint(Int16.MaxValue, Int16.MaxValue);
		maxX = new PointyHexPoint(Int16.MinValue, Int16.MinValue);
		minY = new PointyHexPoint(Int16.MaxValue, Int16.MaxValue);
		maxY = new PointyHexPoint(Int16.MinValue, Int16.MinValue);
	}
	
	public void ProcessPoints() {
		Reset();
		
		foreach (var point in points) {
			// Strict comparisons keep the first point found when two points tie.
			if (point.X < minX.X)
				minX = point;
			if (point.X > maxX.X)
				maxX = point;
			if (point.Y < minY.Y)
				minY = point;
			if (point.Y > maxY.Y)
				maxY = point;
		}
	}
	
	public void ProcessCartesianPoints() {
		Reset();
		
		foreach (var point in points) {
			var cart = point.ToCartesian();
			if (cart.x < minX.ToCartesian().x)
				minX = point;
			if (cart.x > maxX.ToCartesian().x)
				maxX = point;
			if (point.Y < minY.Y)
				minY = point;
			if (point.Y > maxY.Y)
				maxY = point;
		}
	}
	
	public override string ToString() {
		return string.Format("[minX={0}, maxX={1}, minY={2}, maxY={3}]", minX, maxX, minY, maxY);
	}
}
