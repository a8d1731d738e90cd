/// <summary>
/// Holds a player's state: Alive, Won, or one of seven Dead_ values, each with its own suffix.
/// </summary>
public enum PlayerStatusType {
	Alive,
	Won,
	Dead_PlayerQuit,
	Dead_UserTerminated,
	Dead_Background,
	Dead_EdgeHit,
	Dead_TrailHit,
	Dead_HeadHit,
	Dead_BaseGone
}
