/*
 * Senses the player's surroundings with 2D raycasts on the Sensor layer and reports what it finds
 * through callbacks. CastRays can first cast a forward ray for map edges, then casts a fan of
 * angled rays. It keeps the nearest trail hit and the nearest head hit and calls at most one
 * action: trail, head, both, or neither. CastRaysMapEdgeNotHit checks only the forward ray. The
 * range of every ray is sensorDistance, which Reset derives from the map's hex size.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;


public class SensorController : MonoBehaviour
{
    PlayerController playerController;

    [Range(1, 10)]
    public int radius;
    int sensorLayerMask;
    float sensorDistance;
    [Range(1, 45)]
    public int probingRays;
    [Range(0, 90)]
    public float probingAngle;

    TrailController trailController => playerController.trailController;
    HeadController headController => playerController.headController;

    public IEnumerable<Vector3> Rays(Vector3 current)
    {
        // Angles are spread evenly up to probingAngle on both sides, and straight ahead is not
        // included. Example: probingAngle 30 and probingRays 3 give offsets of ±10, ±20 and ±30,
        // six rays in all.
        float anglePerRay = probingAngle / probingRays;
        for (int i = 1; i <= probingRays; i++)
        {
            float angle = i * anglePerRay;
            yield return current.Rotate(angle);
            yield return current.Rotate(-angle);
        }
    }

    void Awake()
    {
        playerController = GetComponentInParent<PlayerController>();
        // A mask with only the Sensor layer's bit set.
        sensorLayerMask = 1 << LayerMask.NameToLayer("Sensor");
    }

    void OnEnable()
    {
        // Overrides the inspector value each time the component is enabled.
        probingRays = GameSettings.numProbingRays;
    }

    public void CastRaysMapEdgeNotHit(System.Action mapEdgeNotHitAction)
    {
        // Only a forward hit on a collider tagged MapEdge suppresses the action; no hit, or a hit
        // with any other tag, triggers it.
        Ray2D forwardRay = new Ray2D(headController.OutsideAt(playerController.currentDirection), playerController.currentDirection);
        Raycast2DResult result = forwardRay.Raycast(sensorDistance, sensorLayerMask);
        if (result == null)
        {
            mapEdgeNotHitAction();
        }
        else if (result.hit.collider.tag != "MapEdge")
        {
            mapEdgeNotHitAction();
        }
    }

    public void CastRays(System.Action<Raycast2DResult, MapEdge> mapEdgeAction,
                         System.Action<Raycast2DResult, TrailController> trailAction, 
                         System.Action<Raycast2DResult, HeadController> headAction, 
                         System.Action<Raycast2DResult, TrailController, Raycast2DResult, HeadController> trailHeadAction,
                         System.Action noTrailnorHeadAction = null)
    {
        List<Raycast2DResult> trailRayHits = new List<Raycast2DResult>();
        List<Raycast2DResult> headRayHits = new List<Raycast2DResult>();

        // The forward ray is cast only when an edge action is supplied. Its trail or head hits
        // join the same candidate lists as the angled rays.
        if (mapEdgeAction != null)
        {
            Ray2D forwardRay = new Ray2D(headController.OutsideAt(playerController.currentDirection), playerController.currentDirection);
            var forwardResult = forwardRay.Raycast(sensorDistance, sensorLayerMask);
            if (forwardResult != null)
            {
                if (forwardResult.hit.collider.tag == "MapEdge")
                {
                    MapEdge mapEdge = forwardResult.hit.collider.GetComponent<MapEdge>();
                    mapEdgeAction(forwardResult, mapEdge);
                }
                else if (forwardResult.hit.collider.tag == "Trail")
                {
                    trailRayHits.Add(forwardResult);
                }
                else if (forwardResult.hit.collider.tag == "Head")
                {
                    headRayHits.Add(forwardResult);
                }
            }
        }

        foreach (var angleRay in Rays(playerController.currentDirection))
        {
            Ray2D ray = new Ray2D(headController.OutsideAt(angleRay), angleRay);
            var result = ray.Raycast(sensorDistance, sensorLayerMask);
            // Angled rays ignore map edges and collect only trail and head hits.
            if (result == null)
            {
                
            }
            else if (result.hit.collider.tag == "Trail")
            {
                trailRayHits.Add(result);
            }
            else if (result.hit.collider.tag == "Head")
            {
                headRayHits.Add(result);
            }
        }

        // The no-hit action runs only when both lists are empty. Hits whose collider lacks the
        // expected component fall through without any callback.
        if (trailRayHits.Count == 0 && headRayHits.Count == 0)
        {
            if (noTrailnorHeadAction != null)
                noTrailnorHeadAction();
            return;
        }

        // Nearest hit of each kind by hitDistance; FirstOrDefault gives null for an empty list.
        Raycast2DResult trailResult = trailRayHits.OrderBy(result => result.hitDistance).FirstOrDefault();
        TrailController trail = null;
        if (trailResult != null)
            trail = trailResult.hit.collider.GetComponent<TrailController>();

        Raycast2DResult headResult = headRayHits.OrderBy(result => result.hitDistance).FirstOrDefault();

        HeadController head = null;
        if (headResult != null)
            head = headResult.hit.collider.GetComponent<HeadController>();


        // trailAction, headAction and trailHeadAction are called without null checks, so each must
        // be non-null whenever its kind of hit can occur.
        if (trail != null && head != null)
        {
            trailHeadAction(trailResult, trail, headResult, head);
        }
        else if (trail != null)
        {
            trailAction(trailResult, trail);
        }
        else if (head != null)
        {
            headAction(headResult, head);
        }
    }

    public void Reset()
    {
        // Sensor range in world units: radius 5 with worldPerHexUnit 10 gives 50. Until this runs,
        // sensorDistance is 0.
        sensorDistance = radius * playerController.mapController.worldPerHexUnit;
    }
}
