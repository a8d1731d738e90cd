/// <summary>
/// Mission definition: an id, a type and an optional target variance, which defaults to 0.
/// </summary>
public class MissionModel
{
	public MissionId id;

	public MissionType.Types type;

	public int variance;

	public MissionModel(MissionId id, MissionType.Types type)
	{
		this.id = id;
		this.type = type;
	}

	public MissionModel(MissionId id, MissionType.Types type, int variance)
		: this(id, type)
	{
		this.variance = variance;
	}
}
