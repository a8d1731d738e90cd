using System.Collections.Generic;

/**
 * All the settings that govern the games mechanics
 */
public static class GameSettings {
	
	// AI

	/**
	 * Default numbers
	 */
	public static int numAIPlayers = 19;
	
	/**
	 * Max numbers
	 */
	public static int maxAIPlayers = 500;
	
	/**
	 * < float > Player x units away from you get updated
	 */
	public static float distanceThreshold = 200;

	/**
	 * Number of pills available
	 */
	public static int numPills = 40;

	/**
	 * Amount of rays representated in a probe tier
	 */
	public static int numProbingRays = 2;

	// Player

	/**
	 * If the game is animated on player death and generating blocks
	 */
	public static bool isAnimated = true;

	/// <summary>
	/// Like every setting here, this is a mutable static field, so a runtime change is seen by
	/// every reader.
	/// </summary>
	public static int minContinueBlocks = 100;

	/**
	 * Cost to skip a mission
	 */
	public static int skipMissionCost = 100;

	/**
	 * Max number of continues before a player is kicked back to the main menu
	 */
	public static int maxContinues = 2;

	/**
	 * Cost of consecutive continues (based on "numContinues")
	 */
	public static List<int> continueCost = new List<int> {10, 20};
}
