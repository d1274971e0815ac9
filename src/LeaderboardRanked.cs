using System.Collections.Generic;

/// <summary>
/// A page of a global ranked leaderboard (e.g. the top and the player's neighbourhood), with the
/// number of players on the whole board.
/// </summary>
public class LeaderboardRanked
{
    public LeaderboardRanked(string leaderboardId, List<LeaderboardRankedEntry> entries, long nbTotalEntries)
    {
        LeaderboardId = leaderboardId;
        Entries = entries;
        NbTotalEntries = nbTotalEntries;
    }

    public string LeaderboardId { get; private set; }

    public List<LeaderboardRankedEntry> Entries { get; private set; }

    public long NbTotalEntries { get; private set; }
}
