/*
 * Shares text and an image through the Android share sheet. Each public share method builds a
 * caption and a message, logs an analytics event with its location, and then calls NativeShare.
 * NativeShare writes the image as a PNG to persistent storage and starts an ACTION_SEND chooser
 * that points at that file. The image is a texture that can be assigned from outside or is lazily
 * loaded from Resources. It is dropped, and unused assets are unloaded, whenever GameManager
 * raises onPlay.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShareManager : Singleton<ShareManager>
{
	Texture2D _mapTexture;

	protected ShareManager () 
	{

	}

	/// <summary>
	/// The getter falls back to the ShareImage resource whenever the field is null, so assigning
	/// null restores the default on the next read.
	/// </summary>
	public Texture2D mapTexture
	{
		get
		{
			// resources version
			if (_mapTexture == null)
			{
				_mapTexture = Resources.Load ("ShareImage") as Texture2D;
			}

			return _mapTexture;
		}
		set
		{
			_mapTexture = value;
		}
	}

	/// <summary>
	/// Builds a new sprite on every read, with a centre pivot and 100 pixels per unit.
	/// </summary>
	public Sprite mapSprite
	{
		get
		{
			Rect rect = new Rect (0f, 0f, mapTexture.width, mapTexture.height);
			return Sprite.Create (mapTexture, rect, new Vector2(0.5f, 0.5f), 100);
		}
	}

	Sprite defaultShareImage
	{
		get { return Resources.Load("ShareImage", typeof(Sprite)) as Sprite; }
	}

	void Awake()
	{
	}

	public void Share()
	{
		string caption = "Play #Hexario!";
		string message = "I can't stop playing #hexario! http://hexario.example/play";

		CustomDebug.Log ("SHARE: " + caption + ", " + message);

		AnalyticsManager.LogEvent ("ClickedShare", new Dictionary<string, string> {{ "Location", "Home" }});

		NativeShare (caption, message);
	}

	public void ShareStats()
	{
		string caption = "Play #Hexario!";

		// totalSeconds is truncated to whole seconds. For example, 150 seconds gives 2.5 minutes,
		// shown as "2.5".
		TimeSpan t = new System.TimeSpan (0, 0, (int)Singleton<GameManager>.Instance.model.totalSeconds);

		double minutes = t.TotalMinutes;

		string wasted = minutes.ToString("0.0");

		string message = "I've wasted " + wasted + " minutes playing #hexario! http://hexario.example/play";

		CustomDebug.Log ("SHARE: " + caption + ", " + message);

		AnalyticsManager.LogEvent ("ClickedShare", new Dictionary<string, string> {{ "Location", "Stats" }});

		NativeShare (caption, message);
	}

	public void ShareAvatar()
	{
		string caption = "Play Hexar.io!";
		string message = "I'm addicted to #hexario! I challenge you to beat my high score of " + Singleton<GameManager>.Instance.model.bestScore + ". http://hexario.example/play";

		CustomDebug.Log ("SHARE AVATAR: " + caption + ", " + message);

		AnalyticsManager.LogEvent ("ClickedShare", new Dictionary<string, string> {{ "Location", "Avatar" }});

		NativeShare (caption, message, mapTexture);
	}

	public void ShareMap()
	{
		StartCoroutine (OpenShare());
	}

	/// <summary>
	/// Waits a quarter second, then shares the same message as ShareAvatar under a different
	/// analytics location.
	/// </summary>
	IEnumerator OpenShare()
	{
		yield return new WaitForSeconds (0.25f);

		string caption = "Play Hexar.io!";
		string message = "I'm addicted to #hexario! I challenge you to beat my high score of " + Singleton<GameManager>.Instance.model.bestScore + ". http://hexario.example/play";

		CustomDebug.Log ("SHARE MAP: " + caption + ", " + message);

		AnalyticsManager.LogEvent ("ClickedShare", new Dictionary<string, string> {{ "Location", "Map" }});

		NativeShare (caption, message, mapTexture);
	}

	public void OnPlay()
	{
		// Clearing the cached reference before unloading lets the texture be released; the next
		// read loads it again.
		_mapTexture = null;
		Resources.UnloadUnusedAssets ();
	}

	void OnEnable()
	{
		GameManager.onPlay += OnPlay;
	}

	void OnDisable()
	{
		GameManager.onPlay -= OnPlay;
	}

	public void NativeShare(string subject, string message, Texture2D texture = null)
	{
		string imagePath = Application.persistentDataPath + "/shareimage.png";

		// Both branches overwrite the same file, so each share replaces the previous image.
		// EncodeToPNG needs a readable texture.
		if (texture != null)
		{
			File.WriteAllBytes (imagePath, texture.EncodeToPNG ());

		} else
		{
			File.WriteAllBytes (imagePath, defaultShareImage.texture.EncodeToPNG ());
		}

		//Create intent for action send
		AndroidJavaClass intentClass = new AndroidJavaClass ("android.content.Intent");
		AndroidJavaObject intentObject = new AndroidJavaObject ("android.content.Intent");
		intentObject.Call<AndroidJavaObject> ("setAction", intentClass.GetStatic<string> ("ACTION_SEND"));

		//create image URI to add to intent
		AndroidJavaClass uriClass = new AndroidJavaClass ("android.net.Uri");
		// The intent carries a plain file URI pointing at that path.
		AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject> ("parse", "file://" + imagePath);

		//add data to the intent
		intentObject.Call<AndroidJavaObject> ("putExtra", intentClass.GetStatic<string> ("EXTRA_STREAM"), uriObject);

		//use image type to target share
		intentObject.Call<AndroidJavaObject> ("setType", "image/png");

		//add additional text
		intentObject.Call<AndroidJavaObject> ("putExtra", intentClass.GetStatic<string> ("EXTRA_TEXT"), message);

		//create unity instance
		AndroidJavaClass unity = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject> ("currentActivity");

		//create the chooser
		AndroidJavaObject chooser = intentClass.CallStatic<AndroidJavaObject> ("createChooser", intentObject, subject);
		// The chooser is started from Unity's current activity, with the subject as the chooser
		// title.
		currentActivity.Call ("startActivity", chooser);
	}
}
