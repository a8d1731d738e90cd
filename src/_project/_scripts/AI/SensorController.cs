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
        sensorLayerMask = 1 << LayerMask.NameToLayer("Sensor");
    }

    void OnEnable()
    {
        probingRays = GameSettings.numProbingRays;
    }

    public void CastRaysMapEdgeNotHit(System.Action mapEdgeNotHitAction)
    {
        Ray2D dayRay = new Ray2D(headController.OutsideAt(playerController.currentDirection), playerController.currentDirection);
        Raycast2DResult result = dayRay.Raycast(sensorDistance, sensorLayerMask);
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
        List<Raycast2DResult> trailRayHists = new List<Raycast2DResult>();
        List<Raycast2DResult> headRayHists = new List<Raycast2DResult>();

        if (mapEdgeAction != null)
        {
            Ray2D dayRay = new Ray2D(headController.OutsideAt(playerController.currentDirection), playerController.currentDirection);
            var dayResult = dayRay.Raycast(sensorDistance, sensorLayerMask);
            if (dayResult != null)
            {
                if (dayResult.hit.collider.tag == "MapEdge")
                {
                    MapEdge mapEdge = dayResult.hit.collider.GetComponent<MapEdge>();
                    mapEdgeAction(dayResult, mapEdge);
                }
                else if (dayResult.hit.collider.tag == "Trail")
                {
                    trailRayHists.Add(dayResult);
                }
                else if (dayResult.hit.collider.tag == "Head")
                {
                    headRayHists.Add(dayResult);
                }
            }
        }

        foreach (var angleRay in Rays(playerController.currentDirection))
        {
            Ray2D ray = new Ray2D(headController.OutsideAt(angleRay), angleRay);
            var result = ray.Raycast(sensorDistance, sensorLayerMask);
            if (result == null)
            {
                
            }
            else if (result.hit.collider.tag == "Trail")
            {
                trailRayHists.Add(result);
            }
            else if (result.hit.collider.tag == "Head")
            {
                headRayHists.Add(result);
            }
        }

        if (trailRayHists.Count == 0 && headRayHists.Count == 0)
        {
            if (noTrailnorHeadAction != null)
                noTrailnorHeadAction();
            return;
        }

        Raycast2DResult trailResult = trailRayHists.OrderBy(result => result.hitDistance).FirstOrDefault();
        TrailController trail = null;
        if (trailResult != null)
            trail = trailResult.hit.collider.GetComponent<TrailController>();

        Raycast2DResult headResult = headRayHists.OrderBy(result => result.hitDistance).FirstOrDefault();

        HeadController head = null;
        if (headResult != null)
            head = headResult.hit.collider.GetComponent<HeadController>();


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
        sensorDistance = radius * playerController.mapController.worldPerHexUnit;
    }
}
