/*
 * Passes moves from the static InputManager.onMove event through to onMoveDirection, only while
 * this component is enabled.
 */
using UnityEngine;
public class UserInputController : InputController
{
    public void onMove(Vector2 direction)
    {
        onMoveDirection.Invoke(direction);
    }

    private void OnEnable()
    {
        InputManager.onMove += onMove;
    }

    private void OnDisable()
    {
        // Unhooking here keeps the static event from calling a disabled or destroyed component.
        InputManager.onMove -= onMove;
    }
}
