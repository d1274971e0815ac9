/// <summary>
/// A powerup; receiving it redeems its reward.
/// </summary>
public struct PowerupConfig
{
    public string Id;

    public static PowerupConfig Invalid = new PowerupConfig { Id = "invalid" };

    /// <summary>
    /// For example powerup "powerupZap" gives the reward "rewardPowerupZap".
    /// </summary>
    public string GetRewardId()
    {
        return "reward" + StringUtil.UppercaseFirst(Id);
    }

    public bool IsValid()
    {
        return !string.IsNullOrEmpty(Id) && Id != Invalid.Id;
    }
}
