using System.Collections.Generic;

/// <summary>
/// A friends leaderboard: its entries in display order, best first.
/// </summary>
public class Leaderboard
{
    public Leaderboard(string leaderboardId, List<LeaderboardEntry> entries)
    {
        LeaderboardId = leaderboardId;
        Entries = entries;
    }

    public string LeaderboardId { get; private set; }

    public List<LeaderboardEntry> Entries { get; private set; }
}
