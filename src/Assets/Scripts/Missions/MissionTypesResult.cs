/// <summary>
/// Two mission types that attach a mission's OnEventCheck to a player event and detach it again.
/// The leaderboard type passes when the player's place is between 1 and the mission's variance, and
/// the win type passes on every win event.
/// </summary>
public class MissionTypeLeaderboardPlacement : MissionType {

	public MissionTypeLeaderboardPlacement() : base (Types.LeaderboardPlacement) { }

	public override void Subscribe (Mission mission, MainPlayerController player) {
		player.onLeaderboardPlacementUpdate += mission.OnEventCheck;
	}

	public override void Unsubscribe (Mission mission, MainPlayerController player) {
		player.onLeaderboardPlacementUpdate -= mission.OnEventCheck;
	}

	public override bool OnEventCheck(int variance, MainPlayerController player) {
		// A place of 0 or less never passes; with a variance of 3, places 1 to 3 pass and place 4
		// fails.
		return player.leaderboardPlace > 0 && player.leaderboardPlace <= variance;
	}
}

public class MissionTypeWin : MissionType {

	public MissionTypeWin() : base (Types.Win) { }

	public override void Subscribe (Mission mission, MainPlayerController player) {
		player.onWin += mission.OnEventCheck;
	}

	public override void Unsubscribe (Mission mission, MainPlayerController player) {
		player.onWin -= mission.OnEventCheck;
	}

	public override bool OnEventCheck(int variance, MainPlayerController player) {
		return true;
	}
}
