/// <summary>
/// A random reward the player can claim, and the id of the reward it gives.
/// </summary>
public struct RandomRewardConfig
{
    public string Id;
    public string RewardId;

    public static RandomRewardConfig Invalid = new RandomRewardConfig { Id = "invalid" };

    public bool IsValid()
    {
        return !string.IsNullOrEmpty(Id) && Id != Invalid.Id;
    }
}
