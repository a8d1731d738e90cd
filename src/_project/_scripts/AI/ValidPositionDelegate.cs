/*
 * Declares a delegate type that takes a Vector3 position and returns a bool.
 */
using UnityEngine;

public delegate bool ValidPositionDelegate(Vector3 position);
