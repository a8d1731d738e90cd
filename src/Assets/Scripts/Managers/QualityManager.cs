/*
 * Picks render and gameplay settings from a table keyed by device category and chosen quality
 * level. Awake records the original screen size and classifies the device by its pixel count at
 * launch. Start then applies the quality level saved in the GameManager model. SetQuality is
 * static but reads the fields that Awake sets, so Awake must run before any call to it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Immutable bundle of one quality row. resolutionScale divides the original screen size, so it
/// must not be zero.
/// </summary>
public class DeviceQualitySetting
{
	public readonly int framerate;
	public readonly int antialiasFactor;
	public readonly int resolutionScale;
	public readonly int numAIPlayers;
	public readonly int numProbingRays;
	public readonly bool isAnimated;

	public DeviceQualitySetting(int framerate, int antialiasFactor, int resolutionScale, int numAIPlayers, int numProbingRays, bool isAnimated)
	{
		this.framerate = framerate;
		this.antialiasFactor = antialiasFactor;
		this.resolutionScale = resolutionScale;
		this.numAIPlayers = numAIPlayers;
		this.numProbingRays = numProbingRays;
		this.isAnimated = isAnimated;
	}
}

public class QualityManager : Singleton<QualityManager>
{
	/// <summary>
	/// Pixel-count thresholds: up to 412800 pixels is low end, up to 1920×1080 (2073600) is mid
	/// range, and anything above is high end.
	/// </summary>
	const int MAX_LOWEND = 412800;
	const int MAX_MIDRANGE = 1920 * 1080;

	static Dictionary<DeviceCategoryType, Dictionary<DeviceQualityType, DeviceQualitySetting>> qualitySettings
		= new Dictionary<DeviceCategoryType, Dictionary<DeviceQualityType, DeviceQualitySetting>>
	{
		{ DeviceCategoryType.LowEnd,
			new Dictionary<DeviceQualityType, DeviceQualitySetting>
			{
				{ DeviceQualityType.Good, new DeviceQualitySetting(30, 0, 1, 10, 1, false) },
				{ DeviceQualityType.Awesome, new DeviceQualitySetting(30, 2, 1, 10, 1, true) }
			}
		},
		{ DeviceCategoryType.MidRange,
			new Dictionary<DeviceQualityType, DeviceQualitySetting>
			{
				{ DeviceQualityType.Good, new DeviceQualitySetting(30, 0, 2, 19, 1, false) },
				{ DeviceQualityType.Awesome, new DeviceQualitySetting(60, 2, 1, 19, 2, true) }
			}
		},
		{ DeviceCategoryType.HighEnd,
			new Dictionary<DeviceQualityType, DeviceQualitySetting>
			{
				{ DeviceQualityType.Good, new DeviceQualitySetting(60, 0, 2, 19, 1, false) },
				{ DeviceQualityType.Awesome, new DeviceQualitySetting(60, 2, 1, 19, 2, true) }
			}
		}
	};

	static int originalWidth;
	static int originalHeight;
	static DeviceCategoryType deviceCategory;

	protected QualityManager () 
	{

	}

	void Awake()
	{
		originalWidth = Screen.width;
		originalHeight = Screen.height;

		int resolution = Screen.width * Screen.height;

		if(resolution <= MAX_LOWEND)
		{
			deviceCategory = DeviceCategoryType.LowEnd;
		} else if (resolution <= MAX_MIDRANGE)
		{
			deviceCategory = DeviceCategoryType.MidRange;
		} else
		{
			deviceCategory = DeviceCategoryType.HighEnd;
		}
	}

	void Start()
	{
		SetQuality (Singleton<GameManager>.Instance.model.deviceQuality);
	}

	public static void SetQuality(DeviceQualityType deviceQuality)
	{
		// Either lookup throws KeyNotFoundException for a category or quality that is not in the
		// table.
		DeviceQualitySetting setting = qualitySettings [deviceCategory] [deviceQuality];

		Application.targetFrameRate = setting.framerate;
		QualitySettings.antiAliasing = setting.antialiasFactor;
		// Example: a 1920×1080 screen on the mid-range Good row, scale 2, is set to 960×540
		// fullscreen. The original size is always divided, not the current one, so repeated calls
		// do not keep shrinking the resolution.
		Screen.SetResolution (originalWidth/setting.resolutionScale, originalHeight/setting.resolutionScale, true);
		GameSettings.numAIPlayers = setting.numAIPlayers;
		GameSettings.numProbingRays = setting.numProbingRays;
		GameSettings.isAnimated = setting.isAnimated;

		CustomDebug.Log ("Quality Settings:");
		CustomDebug.Log ("Target FrameRate = " + setting.framerate);
		CustomDebug.Log ("AntiAliasing Factor = " + setting.antialiasFactor);
		CustomDebug.Log ("Resolution Scale = " + setting.resolutionScale);
		CustomDebug.Log ("Number of AI Players = " + setting.numAIPlayers);
		// The logged total is twice the setting plus one, so 2 gives 5.
		CustomDebug.Log ("Number of Sensor Rays = " + setting.numProbingRays + " (" + (setting.numProbingRays * 2 + 1) + " total)");
		CustomDebug.Log ("Is Animated = " + setting.isAnimated);
	}
}
