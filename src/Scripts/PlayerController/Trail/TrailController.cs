/*
 * Builds a player's trail as a line renderer and a matching edge collider. AddPoint queues each
 * new position and commits a point only once it lies outside the head's circle collider, merging
 * nearly collinear segments as it goes. Initiate, Terminate and OnInsideEnter clear and hide the
 * trail, and OnOutsideEnter shows it again.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrailController : MonoBehaviour {
	PlayerController playerController;
	LineRenderer lineRenderer;
	EdgeCollider2D edgeCollider;

	int edgeJoinCounter = 0;
	/// <summary>
	/// This is the angle in degrees below which the newest committed vertex is dropped as
	/// collinear. edgeJoinMax caps how many such drops can happen in a row.
	/// </summary>
	public float maxEdgeOptimizeAngle = 1f;
	public int edgeJoinMax = 10;

	List<Vector2> edgeVertexQueue;
	List<Vector3> lineVertices;
	List<Vector2> edgeVertices;

	public Collider2D col { get { return edgeCollider; } }

	void Awake() {
		playerController = GetComponentInParent<PlayerController>();
		lineRenderer = GetComponent<LineRenderer>();
		edgeCollider = GetComponent<EdgeCollider2D>();
	}

	public override string ToString() {
		return "Trail - " + playerController.gameObject.name;
	}

	public void Terminate() {
		Reset();
		gameObject.SetActive(false);
	}
	
	public void Initiate() {
		Reset();
		gameObject.SetActive(false);
	}

	void Reset() {
		edgeVertexQueue = new List<Vector2>();
		lineVertices = new List<Vector3>();
		edgeVertices = new List<Vector2>();
		lineRenderer.SetVertexCount(0);
		lineRenderer.SetPositions(new Vector3[0]);
		edgeCollider.Reset ();
		edgeCollider.enabled = false;
		lineRenderer.SetColors(playerController.playerColor, playerController.playerColor);
	}

	public void OnInsideEnter() {
		Reset();
		gameObject.SetActive(false);
	}

	public void OnOutsideEnter() {
		gameObject.SetActive(true);
	}

	public void AddPoint(Vector3 pos) {
		Vector2 p = new Vector2(pos.x, pos.y);
		edgeVertexQueue.Add(p);
		
		//Split the queue to vertices behind the circle collider and vertices in front of the collider
		if (Vector2.Distance(edgeVertexQueue[0], playerController.headPosition) > playerController.head.circleCollider.radius) {
			//Get the vertex behind the circle collider
			Vector2 Trail_Vertex = edgeVertexQueue[0];
			edgeVertexQueue.RemoveAt(0);
			
			if (edgeVertices.Count > 1) {
				Vector2 Trail_Vertex_Last = edgeVertices[edgeVertices.Count - 1];
				Vector2 Trail_Vertex_Secondlast = edgeVertices[edgeVertices.Count - 2];
				
				// Measures the angle at the second-last vertex between the incoming vertex and the
				// last one; a value near zero means the three lie on a line. After edgeJoinMax
				// merges in a row (10 by default), the counter resets and that vertex is kept.
				float angle = Vector2.Angle(Trail_Vertex_Secondlast - Trail_Vertex, Trail_Vertex_Secondlast - Trail_Vertex_Last);
				
				if(angle < maxEdgeOptimizeAngle && edgeJoinCounter < edgeJoinMax) {
					edgeVertices.RemoveAt(edgeVertices.Count - 1);
					lineVertices.RemoveAt(lineVertices.Count - 1);
					edgeJoinCounter++;
				} else {
					edgeJoinCounter = 0;
				}
			}
			
			//Add line vertex
			edgeVertices.Add(Trail_Vertex);
			lineVertices.Add(new Vector3(Trail_Vertex.x, Trail_Vertex.y));
			
			if (edgeVertices.Count > 1) {
				edgeCollider.points = edgeVertices.ToArray();
				// An edge collider needs at least two points, so it is enabled on the second
				// committed vertex.
				if (edgeVertices.Count == 2) {
					edgeCollider.enabled = true;
				}
			}

			if (lineVertices.Count > 1) {
				// The live position is appended only for drawing, so the line reaches the player.
				// It is then removed so that lineVertices stays aligned with edgeVertices.
				lineVertices.Add(pos);
				lineRenderer.SetVertexCount (lineVertices.Count);
				lineRenderer.SetPositions (lineVertices.ToArray ());
				lineVertices.RemoveAt (lineVertices.Count - 1);
			}
		}
	}
}
