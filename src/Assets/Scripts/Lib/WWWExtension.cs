/*
 * A coroutine that waits for a WWW request, then calls onFailure on a non-empty error or a null
 * request (passing null), otherwise onSuccess.
 */
using System;
using System.Collections;
using UnityEngine;

public static class WWWExtension
{
	public static IEnumerator SendRequest(this WWW www, Action<WWW> onSuccess, Action<WWW> onFailure)
	{
		if (www != null)
		{
			yield return www;
		}

		if (www == null || !string.IsNullOrEmpty(www.error))
		{
			onFailure(www);
		}
		else
		{
			onSuccess(www);
		}
	}
}
