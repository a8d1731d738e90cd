/*
 * Steers a computer-controlled player each update by editing the waypoint path held by
 * AIInputController, based on SensorController raycasts. PlayerFSM events drive the state.
 * Entering inside or outside switches to Inside or Outside and gives the input controller a new
 * path, and termination switches to Terminated. Inside and Outside each have an Avoid sub-state
 * and an Attack sub-state. Avoid is entered when the next waypoint lies too close to a map edge,
 * and Attack when a trail or head is sensed. Both sub-states return to their parent state once the
 * sensed condition clears.
 */
using UnityEngine;
using DefaultValue = System.ComponentModel.DefaultValueAttribute;


public class AIFSM : FiniteStateMachineBehaviour<AIFSM.States>
{
    [DefaultValue(States.Inside)]
    public enum States
    {
        Inside,
        InsideAvoid,
        InsideAttack,
        Outside,
        OutsideAvoid,
        OutsideAttack,
        Terminated,
    }

    SensorController sensorController;
    PlayerFSM playerFSM;
    AIInputController inputController;
    PlayerController playerController;

    /// <summary>
    /// Read through playerController on every access, so it follows whatever map that controller
    /// currently refers to.
    /// </summary>
    MapController mapController => playerController.mapController;

    /// <summary>
    /// Minimum clearance kept between a waypoint and a map edge. It stays zero until Initiate sets
    /// it.
    /// </summary>
    float distanceAwayFromEdge;

    /// <summary>
    /// Caches sibling components and subscribes to PlayerFSM events. The inside and outside
    /// handlers change this machine's state first and then ask the input controller to replace its
    /// path.
    /// </summary>
    protected override void Initialize()
    {
        base.Initialize();

        sensorController = GetComponentInChildren<SensorController>();
        playerFSM = GetComponent<PlayerFSM>();
        inputController = GetComponent<AIInputController>();
        playerController = GetComponent<PlayerController>();
        playerFSM.onInitiate += () =>
        {
            Initiate();
        };
        playerFSM.onInsideEnter += () =>
        {
            ChangeState(States.Inside);
            inputController.OnInsideEnter();
        };
        playerFSM.onOutsideEnter += () =>
        {
            ChangeState(States.Outside);
            inputController.OnOutsideEnter();
        };
        playerFSM.onTerminated += () =>
        {
            ChangeState(States.Terminated);
        };
    }

    public override void Initiate()
    {
        base.Initiate();

        // Four hex units in world space. With worldPerHexUnit 10, waypoints are kept at least 40
        // units from an edge.
        distanceAwayFromEdge = playerController.mapController.worldPerHexUnit * 4;
    }

    void Inside_Enter()
    {

    }

    void Inside_Update()
    {
        sensorController.CastRays(
            (result, mapEdge) =>
            {
                // Acts only when the current waypoint, not the player, is within the clearance of
                // the edge the forward ray hit.
                if (mapEdge.DistanceFrom(inputController.nextPosition) < distanceAwayFromEdge)
                {
                    // A line from the waypoint along the reversed hit normal points toward the
                    // edge. Its intersection with the edge, pushed back along the normal by the
                    // clearance, replaces the waypoint. Example: with clearance 40, a waypoint 25
                    // units from the edge becomes one 40 units out from the edge along the normal.
                    Line newDir = new Line(new Ray2D(inputController.nextPosition, -result.hit.normal));
                    Vector2 newPos = mapEdge.Intersection(newDir) + result.hit.normal * distanceAwayFromEdge;
                    inputController.UpdateNextPosition(newPos);
                    ChangeState(States.InsideAvoid);
                }
            },
            (trailresult, trail) =>
            {
                // Inserting keeps the current waypoint: the hit point becomes the next target, and
                // the pattern resumes after it. Here any trail counts, with no check of whose
                // trail it is, unlike the outside handler.
                inputController.InsertPosition(trailresult.hit.point);
                ChangeState(States.InsideAttack);
            },
            (headresult, head) =>
            {
                inputController.InsertPosition(headresult.hit.point);
                ChangeState(States.InsideAttack);
            },
            (trailresult, trail, headresult, head) =>
            {
                // With both a trail and a head sensed, the nearer hit is inserted; a tie goes to
                // the head.
                if (trailresult.hitDistance < headresult.hitDistance)
                    inputController.InsertPosition(trailresult.hit.point);
                else
                    inputController.InsertPosition(headresult.hit.point);
                ChangeState(States.InsideAttack);
            },
            () =>
            {
            });
    }

    void InsideAvoid_Enter()
    {

    }

    /// <summary>
    /// Stays in the avoid state until the forward ray stops reporting a map edge, meaning it hits
    /// nothing or a collider with another tag.
    /// </summary>
    void InsideAvoid_Update()
    {
        sensorController.CastRaysMapEdgeNotHit(
            () =>
            {
                ChangeState(States.Inside);
            });
    }

    void InsideAttack_Enter()
    {

    }

    void InsideAttack_Update()
    {
        // Passing null for the map-edge action skips the forward ray, so only the angled probe
        // rays are cast while attacking. A hit replaces the waypoint only when its hit distance is
        // smaller than the distance to the waypoint, so the target can move nearer but never
        // farther.
        sensorController.CastRays(null,
            (trailresult, trail) =>
            {
                if (trailresult.hitDistance < inputController.distanceToNextPosition)
                    inputController.UpdateNextPosition(trailresult.hit.point);
            },
            (headresult, head) =>
            {
                if (headresult.hitDistance < inputController.distanceToNextPosition)
                    inputController.UpdateNextPosition(headresult.hit.point);
            },
            (trailresult, trail, headresult, head) =>
            {
                if (trailresult.hitDistance < headresult.hitDistance)
                {
                    if (trailresult.hitDistance < inputController.distanceToNextPosition)
                        inputController.UpdateNextPosition(trailresult.hit.point);
                }
                else
                {
                    if (headresult.hitDistance < inputController.distanceToNextPosition)
                        inputController.UpdateNextPosition(headresult.hit.point);
                }
            },
            () =>
            {
                // Nothing is sensed any more, so the attack ends and normal inside sensing
                // resumes.
                ChangeState(States.Inside);
            });
    }

    void Outside_Enter()
    {

    }

    void Outside_Update()
    {
        sensorController.CastRays(
            (result, mapEdge) =>
            {
                // Same edge clearance as Inside_Update, but it leads to OutsideAvoid.
                if (mapEdge.DistanceFrom(inputController.nextPosition) < distanceAwayFromEdge)
                {
                    Line newDir = new Line(new Ray2D(inputController.nextPosition, -result.hit.normal));
                    Vector2 newPos = mapEdge.Intersection(newDir) + result.hit.normal * distanceAwayFromEdge;
                    inputController.UpdateNextPosition(newPos);
                    ChangeState(States.OutsideAvoid);
                }
            },
            (trailresult, trail) =>
            {
                // Chases only another player's trail, and only when shouldAttack allows it. The
                // waypoint is overwritten rather than inserted, so the pattern point it replaces
                // is dropped.
                if (trail != playerController.trailController && playerController.shouldAttack)
                {
                    inputController.UpdateNextPosition(trailresult.hit.point);
                    ChangeState(States.OutsideAttack);
                }
            },
            (headresult, head) =>
            {
            },
            (trailresult, trail, headresult, head) =>
            {
                // A head alone is ignored outside. With both sensed, the trail is chased only if
                // it is the nearer hit.
                if (trailresult.hitDistance < headresult.hitDistance)
                {
                    if (trail != playerController.trailController && playerController.shouldAttack)
                    {
                        inputController.UpdateNextPosition(trailresult.hit.point);
                        ChangeState(States.OutsideAttack);
                    }
                }
            },
            () =>
            {
            });
    }

    void OutsideAvoid_Enter()
    {

    }

    void OutsideAvoid_Update()
    {
        sensorController.CastRaysMapEdgeNotHit(
            () =>
            {
                ChangeState(States.Outside);
            });
    }

    void OutsideAttack_Enter()
    {

    }

    void OutsideAttack_Update()
    {
        // The attack is abandoned when the player's own trail, any head, or nothing at all is
        // sensed. Otherwise the waypoint is pulled toward a nearer hit on another player's trail.
        sensorController.CastRays(null,
            (trailresult, trail) =>
            {
                if (trail == playerController.trailController)
                {
                    ChangeState(States.Outside);
                }
                else if (trailresult.hitDistance < inputController.distanceToNextPosition)
                    inputController.UpdateNextPosition(trailresult.hit.point);
            },
            (headresult, head) =>
            {
                ChangeState(States.Outside);
            },
            (trailresult, trail, headresult, head) =>
            {
                if (trailresult.hitDistance < headresult.hitDistance)
                {
                    // When the head is nearer, nothing changes and the attack continues.
                    if (trail != playerController.trailController && trailresult.hitDistance < inputController.distanceToNextPosition)
                        inputController.UpdateNextPosition(trailresult.hit.point);
                }
            },
            () =>
            {
                ChangeState(States.Outside);
            });
    }
}
