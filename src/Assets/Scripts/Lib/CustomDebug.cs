/*
 * Logging wrappers: Log, LogWarning and DrawRay act only in debug builds, while LogError always
 * passes through to Debug.LogError.
 */
using UnityEngine;

public static class CustomDebug
{
	public static void Log(object message, Object context = null)
	{
		if (Debug.isDebugBuild)
		{
			Debug.Log(message, context);
		}
	}

	public static void LogWarning(object message, Object context = null)
	{
		if (Debug.isDebugBuild)
		{
			Debug.LogWarning(message, context);
		}
	}

	public static void LogError(object message, Object context = null)
	{
		Debug.LogError(message, context);
	}

	public static void DrawRay(Vector2 start, Vector2 direction, Color color)
	{
		if (Debug.isDebugBuild)
		{
			Debug.DrawRay(start, direction, color);
		}
	}
}
