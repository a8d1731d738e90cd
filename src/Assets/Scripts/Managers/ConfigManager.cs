/*
 * ConfigModel holds fixed default values for the skin rating prompt, the hex spacing between
 * players and the latest news date. ConfigManager creates the model in Awake and marks itself
 * loaded, so before Awake model is null and isLoaded is false.
 */
using System;

public class ConfigModel
{
	public bool showSkinRatingDialog = true;
	public string skinRatingDialogText = "Enjoying Hexar.io? Give us a 5-star review to unlock all the skins!";
	public int minimumHexBetweenMainPlayer = 10;
	public int minimumHexBetweenPlayers = 5;
	public DateTime latestNewsDate = new DateTime(2018, 3, 1);
}

public class ConfigManager : Singleton<ConfigManager>
{
	protected ConfigManager ()
	{

	}

	public ConfigModel model { get; private set; }

	public bool isLoaded { get; private set; }

	void Awake()
	{
		model = new ConfigModel ();
		isLoaded = true;
	}

	public DateTime GetLatestNewsDate()
	{
		return model.latestNewsDate;
	}
}
