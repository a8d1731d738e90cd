/*
 * Turns an AIPath into movement input. On a fixed timer it advances through the path's waypoints
 * and reports the direction from the player's head to the current waypoint through
 * onMoveDirection. AIFSM reads nextPosition and distanceToNextPosition and edits the path through
 * InsertPosition and UpdateNextPosition. A new ordinary path is made on Initiate, on entering
 * inside, and after an inside path finishes. Entering outside makes a build path instead.
 */
using System.Collections.Generic;
using UnityEngine;
using System;


public class AIInputController : InputController
{
    public float updatePerSecond;
    public float pathScaleMin;
    public float pathScaleMax;
    /// <summary>
    /// Draws a fresh random value on every read, so each new path gets its own scale between the
    /// two bounds.
    /// </summary>
    public float pathScale => UnityEngine.Random.Range(pathScaleMin, pathScaleMax);
    /// <summary>
    /// Distance at which the current waypoint counts as reached.
    /// </summary>
    public float targetDelta;

    AIPath path;

    List<GameObject> spheres;

    public static bool enableSpheres = true;

    public Vector3 nextPosition
    {
        get
        {
            return path.nextPosition;
        }
    }

    public float distanceToNextPosition
    {
        get
        {
            return Vector3.Distance(playerController.headPosition, path.nextPosition);
        }
    }

    public Vector3 direction
    {
        get
        {
            return (path.nextPosition - playerController.headPosition).normalized;
        }
    }

    public void InsertPosition(Vector3 newPosition)
    {
         path.InsertPosition(newPosition);
    }

    public void UpdateNextPosition(Vector3 newPosition)
    {
         path.UpdateNextPosition(newPosition);
    }

    void Start()
    {
        // Runs UpdatePosition every 1/updatePerSecond seconds, starting at once; at 4 updates per
        // second that is every 0.25 s.
        InvokeRepeating("UpdatePosition", 0f, 1f / updatePerSecond);
    }

    public override void Initiate()
    {
        NewPath();
    }

    private void AddSphereAt(Vector3 position)
    {
    }

    void UpdatePosition()
    {
        if (!GameManager.Instance.isPlaying)
            return;
        // A path can already be complete on arrival here, for example when every pattern point was
        // filtered out, since an empty path counts as complete.
        if (path.isComplete)
        {
            // Outside, a finished path gets its start point appended, so the player heads back to
            // it. While still outside, each time that point is reached another copy is appended,
            // so the target stays at home until the inside event arrives.
            if (playerFSM.state == PlayerFSM.States.Outside)
            {
                AddSphereAt(path.initialPosition);
                path.GoHome();
            }
            else
            {
                // Inside, the pattern is credited as completed and then replaced.
                path.Completed();
                NewPath();
            }
        }
        else if (distanceToNextPosition < targetDelta)
        {
            path.Advance();
            if (path.isComplete)
            {
                if (playerFSM.state == PlayerFSM.States.Outside)
                {
                    AddSphereAt(path.initialPosition);
                    path.GoHome();
                }
                else
                {
                    path.Completed();
                    NewPath();
                }
            }
        }
        // Sent on every tick, whether or not the waypoint changed.
        onMoveDirection(direction);
    }

    private void ClearSpheres()
    {
        if (!spheres.IsNullOrEmpty())
        {
            foreach (GameObject sphere in spheres)
            {
                Destroy(sphere);
            }
        }
        spheres = null;
    }

    private GameObject CreateSphereAt(Vector3 position)
    {
        GameObject newSphere = GameObject.CreatePrimitive(PrimitiveType.Sphere);
        newSphere.transform.position = position;
        newSphere.transform.localScale = Vector3.one * 20;
        MeshRenderer newRenderer = newSphere.GetComponent<MeshRenderer>();
        newRenderer.material.color = playerController.playerColor;
        return newSphere;
    }

    void NewPath(bool build = false)
    {
        ClearSpheres();
        // Waypoints are filtered through the map controller's ContainsAndNotEdge when the path is
        // constructed.
        path = new AIPath(playerController, pathScale, playerController.mapController.ContainsAndNotEdge, build);
    }

    public void OnInsideEnter()
    {
        path.Completed();
        NewPath();
    }

    public void OnOutsideEnter()
    {
        NewPath(true);
    }

    public override void Terminate(PlayerStatusType status)
    {
        base.Terminate(status);

        ClearSpheres();

        // Only a trail-hit death is recorded against the pattern.
        if (status == PlayerStatusType.Dead_TrailHit)
        {
            path.Killed();
        }
    }
}
