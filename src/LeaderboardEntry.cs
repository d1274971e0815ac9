/// <summary>
/// One player's row on a leaderboard.
/// </summary>
public class LeaderboardEntry
{
    /// <summary>
    /// Kept private and read only through GetDisplayName.
    /// </summary>
    private string _displayName;

    /// <summary>
    /// All three values are fixed here; the properties have private setters, so an entry does not
    /// change after construction.
    /// </summary>
    public LeaderboardEntry(string valnevexId, string displayName, float score)
    {
        ValnevexId = valnevexId;
        _displayName = displayName;
        Score = score;
    }

    public string ValnevexId { get; private set; }

    public float Score { get; private set; }

    public string GetDisplayName()
    {
        return _displayName;
    }
}
