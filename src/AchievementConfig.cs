/// <summary>
/// An achievement: reaching Target on a general stat completes it, and claiming it gives the
/// reward RewardId.
/// </summary>
public struct AchievementConfig
{
    public string Id;
    public StatsType Stat;
    public int Target;
    public string RewardId;
}
