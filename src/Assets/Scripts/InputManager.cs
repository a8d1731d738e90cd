using UnityEngine;

/**
 * Intended to handle keyboard, touch, and controller 
 */
public class InputManager : Singleton<InputManager>
{
	protected InputManager() {} // guarantee this will be always a singleton only - can't use the constructor!

	/// <summary>
	/// Initialised with an empty handler, so Move can raise the event before anything subscribes.
	/// </summary>
	public static event System.Action<Vector2> onMove = (Vector2 a) => {};

	// Use this for initialization
	void Start ()
	{
	
	}

	public void Move(Vector2 direction) {
		onMove(direction);
	}
}
