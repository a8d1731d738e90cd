/*
 * Base for components that turn input into movement requests: subclasses raise onMoveDirection
 * with a direction, and listeners subscribe to it. Awake caches the PlayerController and PlayerFSM
 * found on the same GameObject for subclasses to use. Initiate and Terminate are empty hooks that
 * subclasses can override.
 */
using System;
using UnityEngine;
public abstract class InputController : MonoBehaviour
{
	/// <summary>
	/// Starts as an empty delegate, so Invoke works even when nothing has subscribed.
	/// </summary>
	public Action<Vector2> onMoveDirection = delegate { };

    protected PlayerFSM playerFSM;

    protected PlayerController playerController;

    public virtual void Initiate()
    {
    }

    public virtual void Terminate(PlayerStatusType status)
    {
    }

    private void Awake()
    {
        // GetComponent only searches this GameObject, so either field is null when its component
        // sits elsewhere.
        playerController = GetComponent<PlayerController>();
        playerFSM = GetComponent<PlayerFSM>();
    }
}
