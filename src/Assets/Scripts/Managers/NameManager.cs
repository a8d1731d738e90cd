/*
 * Loads a random window of lines from a names file in streaming assets on wake. GetName then hands
 * out random entries from that list, and returns a single space while the list is empty.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NameManager : Singleton<NameManager>
{
	private List<string> names;

	protected NameManager () 
	{

	}

	void Awake()
	{
		names = new List<string> ();

		StartCoroutine (LoadNames ());
	}

	IEnumerator LoadNames()
	{
		names.Clear ();

		// The integer Range(2, 3) always yields 2, so only randomnames_2.txt is read.
		int filenum = UnityEngine.Random.Range (2, 3);
		int offset = UnityEngine.Random.Range (0, 49000);

		string filename = Application.streamingAssetsPath + "/randomnames_" + filenum + ".txt";

		CustomDebug.Log ("Reading names from file: " + filename);

		WWW www = new WWW (filename);

		yield return www;

		if (!string.IsNullOrEmpty (www.error))
		{
			CustomDebug.Log (www.error);
		} else
		{
			string[] lines = www.text.Split ('\n');

			int currentNum = 0;

			for (int i = 0; i < lines.Length; i++)
			{
				// Keeps the lines with indexes offset+1 through offset+1001, which is 1001 lines,
				// or fewer if the file is shorter.
				if (currentNum > offset)
				{
					names.Add (lines [i]);
				}

				if (currentNum > offset + 1000)
				{
					break;
				}

				currentNum++;
			}
		}

		CustomDebug.Log ("Name Offset: " + offset + ", Total Names: " + names.Count);

		yield return null;
	}

	public string GetName()
	{
		if (names.Count == 0)
		{
			CustomDebug.Log ("No names.");
			return " ";
		}

		return names [UnityEngine.Random.Range (0, names.Count)];
	}

	void OnApplicationPause (bool paused)
	{
		if (paused)
		{
			return;
		}
	}
}
