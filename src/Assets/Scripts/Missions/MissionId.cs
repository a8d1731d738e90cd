/// <summary>
/// Three mission identifiers, with the values 0, 1 and 2.
/// </summary>
public enum MissionId {
	Id1,
	Id2,
	Id3
}
