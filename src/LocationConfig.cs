using System.Collections.Generic;

/// <summary>
/// One fishing location of a world, with the reward id given for each star type.
/// </summary>
public struct LocationConfig
{
    public string Id;
    public string WorldId;
    public Dictionary<StarType, string> Rewards;

    public static LocationConfig Invalid = new LocationConfig { Id = "invalid" };

    /// <summary>
    /// The text id of the location's name.
    /// </summary>
    public string GetName()
    {
        return "txt_" + Id;
    }

    public List<FishConfig> GetRegularFishConfigs()
    {
        return Databases.FishDB.GetLocationFishConfigs(Id, false);
    }

    public List<FishConfig> GetSpecialFishConfigs()
    {
        return Databases.FishDB.GetLocationFishConfigs(Id, true);
    }

    public bool IsValid()
    {
        return !string.IsNullOrEmpty(Id) && Id != Invalid.Id;
    }
}
