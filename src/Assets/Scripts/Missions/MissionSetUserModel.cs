/// <summary>
/// Saved per-set flags: every mission is done, and the reward is claimed.
/// </summary>
public class MissionSetUserModel : Model<MissionSetUserModel> {
    public bool completed;
    public bool rewardCollected;
}
