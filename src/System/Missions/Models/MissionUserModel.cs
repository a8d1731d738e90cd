/// <summary>
/// Saved per-mission progress: only whether the mission is completed.
/// </summary>
public class MissionUserModel : Model<MissionUserModel>
{
	public bool completed = false;
}
