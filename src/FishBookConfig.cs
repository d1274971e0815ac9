using System.Collections.Generic;

/// <summary>
/// One fish-book (museum) collection of a world: its fish, and the reward id earned when the
/// whole collection reaches a rating.
/// </summary>
public struct FishBookConfig
{
    public string Id;
    public string WorldId;
    public List<string> Fishes;
    public Dictionary<Rating, string> Rewards;

    public static FishBookConfig Invalid = new FishBookConfig { Id = "invalid", Fishes = new List<string>(), Rewards = new Dictionary<Rating, string>() };

    public bool IsValid()
    {
        return !string.IsNullOrEmpty(Id) && Id != Invalid.Id;
    }
}
