/// <summary>
/// One player's row on a ranked leaderboard. Position is the shown rank (equal scores share it);
/// RealPosition is the row's own place on the whole board, from 1.
/// </summary>
public class LeaderboardRankedEntry : LeaderboardEntry
{
    public LeaderboardRankedEntry(string valnevexId, string displayName, float score, int position, int realPosition, Language language)
        : base(valnevexId, displayName, score)
    {
        Position = position;
        RealPosition = realPosition;
        Language = language;
    }

    public int Position { get; private set; }

    public int RealPosition { get; private set; }

    /// <summary>
    /// The player's language, for texts sent to that player.
    /// </summary>
    public Language Language { get; private set; }
}
