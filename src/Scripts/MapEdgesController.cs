/*
 * Builds the map's boundary as a closed ring of edge colliders. MapEdgesController destroys its
 * existing MapEdge children and creates one prefab instance for each control point. Each instance
 * gets a two-point EdgeCollider2D from the previous point to the current one. MapEdge also keeps
 * the segment as a Line for distance and intersection queries. It stores a vector from the foot of
 * the perpendicular dropped from the map centre to the centre itself.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MapEdge : MonoBehaviour
{
    private EdgeCollider2D edgeCollider2D;

    private void Awake()
    {
        edgeCollider2D = GetComponent<EdgeCollider2D>();
    }

    private Line edgeLine;
    private VectorLine vectorToCenter;

    public void ConfigureEdgeCollider(Vector2 p0, Vector2 p1, Vector2 mapCenter)
    {
        edgeCollider2D.points = new[] {p0, p1};

        edgeLine = new Line(p0, p1);

        //find perpendicular line intersection with edgeLine
        var perpLine = edgeLine.PerpendicularLine(mapCenter);

        //find intersection of line and perpLine

        var intersection = edgeLine.Intersection(perpLine);

        //build vector
        vectorToCenter = new VectorLine(intersection, mapCenter);
    }

    public float DistanceFrom(Vector3 position)
    {
        return (float) edgeLine.DistanceFrom(position);
    }

    public Vector2 Intersection(Line line)
    {
        return edgeLine.Intersection(line);
    }

    public override string ToString()
    {
        return edgeCollider2D.points.ToString(",") + " - " + vectorToCenter;
    }
}

public class MapEdgesController : MonoBehaviour
{
    public GameObject mapEdgePrefab;

    private MapEdge[] mapEdges
    {
        get { return GetComponentsInChildren<MapEdge>(); }
    }

    private void Clear()
    {
        foreach (var mapEdge in mapEdges)
        {
            Destroy(mapEdge.gameObject);
        }
    }

    public void ConfigureMapEdges(IEnumerable<Vector2> mapEdges, Vector2 mapCenter)
    {
        Clear();

        // Seeding with the last point makes the first segment join the last point to the first, so
        // n points give n segments forming a closed ring.
        var lastPoint = mapEdges.Last();

        foreach (var point in mapEdges)
        {
            var newEdge = Instantiate(mapEdgePrefab, transform);

            var mapEdgeInstance = newEdge.GetComponent<MapEdge>();

            mapEdgeInstance.ConfigureEdgeCollider(lastPoint, point, mapCenter);

            lastPoint = point;
        }
    }
}
