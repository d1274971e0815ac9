using System;
using System.Collections.Generic;

/// <summary>
/// The cache of leaderboards fetched by the LeaderboardsManager. Asking for a board that is missing
/// or older than a minute also fetches it again; the fresh board comes with the SystemEvents
/// leaderboard events.
/// </summary>
public class SocialLeaderboards
{
    private const double CACHE_SECONDS = 60;

    private Dictionary<string, LeaderboardCache> _friends = new Dictionary<string, LeaderboardCache>();
    private Dictionary<string, LeaderboardRankedCache> _ranked = new Dictionary<string, LeaderboardRankedCache>();

    /// <summary>
    /// The cached board among the player and their friends, or null.
    /// </summary>
    public Leaderboard GetFriendsLeaderboard(string leaderboardId, bool biggerIsBetter)
    {
        LeaderboardCache cache;
        _friends.TryGetValue(leaderboardId, out cache);
        if (IsOld(cache.TimeStamp))
        {
            AutoSingleton<LeaderboardsManager>.Instance.RefreshFriendsLeaderboard(leaderboardId, biggerIsBetter);
        }
        return cache.Leaderboard;
    }

    /// <summary>
    /// The cached ranked board, or null.
    /// </summary>
    public LeaderboardRanked GetRankedLeaderboard(string leaderboardId, bool biggerIsBetter)
    {
        LeaderboardRankedCache cache;
        _ranked.TryGetValue(leaderboardId, out cache);
        if (IsOld(cache.TimeStamp))
        {
            AutoSingleton<LeaderboardsManager>.Instance.RefreshRankedLeaderboard(leaderboardId, biggerIsBetter);
        }
        return cache.Leaderboard;
    }

    public bool HasCachedRankedLeaderboard(string leaderboardId)
    {
        return _ranked.ContainsKey(leaderboardId);
    }

    /// <summary>
    /// The cached ranked board however old, or null; nothing is fetched.
    /// </summary>
    public LeaderboardRanked GetCachedRankedLeaderboard(string leaderboardId, bool biggerIsBetter)
    {
        LeaderboardRankedCache cache;
        _ranked.TryGetValue(leaderboardId, out cache);
        return cache.Leaderboard;
    }

    /// <summary>
    /// Fetches both the friends and the ranked board.
    /// </summary>
    public void UpdateScores(string leaderboardId, bool biggerIsBetter)
    {
        AutoSingleton<LeaderboardsManager>.Instance.RefreshFriendsLeaderboard(leaderboardId, biggerIsBetter);
        AutoSingleton<LeaderboardsManager>.Instance.RefreshRankedLeaderboard(leaderboardId, biggerIsBetter);
    }

    internal void SetFriendsLeaderboard(Leaderboard leaderboard)
    {
        _friends[leaderboard.LeaderboardId] = new LeaderboardCache { Leaderboard = leaderboard, TimeStamp = DateTime.UtcNow };
    }

    internal void SetRankedLeaderboard(LeaderboardRanked leaderboard)
    {
        _ranked[leaderboard.LeaderboardId] = new LeaderboardRankedCache { Leaderboard = leaderboard, TimeStamp = DateTime.UtcNow };
    }

    internal void Clear()
    {
        _friends.Clear();
        _ranked.Clear();
    }

    private static bool IsOld(DateTime timeStamp)
    {
        return (DateTime.UtcNow - timeStamp).TotalSeconds > CACHE_SECONDS;
    }
}
