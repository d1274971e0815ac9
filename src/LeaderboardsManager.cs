using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ValnevexSdk;

/// <summary>
/// Posts scores to the backend and fetches its leaderboards into SocialManager.Leaderboards, then
/// raises the SystemEvents leaderboard events. Boards arrive on the next frame, as a server's reply
/// would; a board already being fetched is not asked for twice.
/// </summary>
public class LeaderboardsManager : AutoSingleton<LeaderboardsManager>
{
    private const int RANKED_TOP_COUNT = 10;
    // Rows shown above and below the player on a ranked board.
    private const int RANKED_AROUND_COUNT = 5;
    // Fish boards keep the fish factor scaled by one million (WidgetLeaderboardEntry.GetAdjustedScore).
    private const float FISH_SCORE_SCALE = 1000000f;

    private HashSet<string> _pendingFriends = new HashSet<string>();
    private HashSet<string> _pendingRanked = new HashSet<string>();

    /// <summary>
    /// Posts the fish when it beats the player's row on the cached friends board (or there is none);
    /// true when posted, the refreshed board then following.
    /// </summary>
    public bool PostFriendsFishScore(FishProfile fp)
    {
        if (fp == null)
        {
            return false;
        }

        Leaderboard board = AutoSingleton<SocialManager>.Instance.Leaderboards.GetFriendsLeaderboard(fp.Config.Id, true);
        LeaderboardEntry posted = board != null ? board.Entries.Find(e => e.ValnevexId == Rid()) : null;
        if (!PostFishScore(fp, posted))
        {
            return false;
        }
        RefreshFriendsLeaderboard(fp.Config.Id, true);
        return true;
    }

    /// <summary>
    /// As PostFriendsFishScore, against the cached ranked board.
    /// </summary>
    public bool PostRankedFishScore(FishProfile fp)
    {
        if (fp == null)
        {
            return false;
        }

        LeaderboardRanked board = AutoSingleton<SocialManager>.Instance.Leaderboards.GetCachedRankedLeaderboard(fp.Config.Id, true);
        LeaderboardEntry posted = board != null ? board.Entries.Find(e => e.ValnevexId == Rid()) : null;
        if (!PostFishScore(fp, posted))
        {
            return false;
        }
        RefreshRankedLeaderboard(fp.Config.Id, true);
        return true;
    }

    /// <summary>
    /// The backend keeps the player's best score; the ranked board is fetched again.
    /// </summary>
    public void PostRankedScore(string leaderboardId, int score, bool biggerIsBetter)
    {
        if (!ValnevexServer.PostScore(Rid(), leaderboardId, score, biggerIsBetter))
        {
            Debug.LogWarning("Unable to post score on " + leaderboardId);
        }
        RefreshRankedLeaderboard(leaderboardId, biggerIsBetter);
    }

    public void RefreshRankedLeaderboard(string leaderboardId, bool biggerIsBetter)
    {
        if (_pendingRanked.Add(leaderboardId))
        {
            StartCoroutine(FetchRankedCR(leaderboardId, biggerIsBetter));
        }
    }

    public void RefreshFriendsLeaderboard(string leaderboardId, bool biggerIsBetter)
    {
        if (_pendingFriends.Add(leaderboardId))
        {
            StartCoroutine(FetchFriendsCR(leaderboardId, biggerIsBetter));
        }
    }

    private IEnumerator FetchFriendsCR(string leaderboardId, bool biggerIsBetter)
    {
        yield return null;
        _pendingFriends.Remove(leaderboardId);

        List<ServerScore> scores = ValnevexServer.GetFriendsScores(Rid(), leaderboardId, biggerIsBetter);
        if (scores == null)
        {
            SystemEvents.OnLeaderboardFriendsUpdateFailed(leaderboardId);
            yield break;
        }

        Leaderboard board = new Leaderboard(leaderboardId, scores.ConvertAll(s => new LeaderboardEntry(s.Rid, s.Username, s.Score)));
        AutoSingleton<SocialManager>.Instance.Leaderboards.SetFriendsLeaderboard(board);
        SystemEvents.OnLeaderboardFriendsUpdated(board);
    }

    private IEnumerator FetchRankedCR(string leaderboardId, bool biggerIsBetter)
    {
        yield return null;
        _pendingRanked.Remove(leaderboardId);

        long total;
        List<ServerScore> scores = ValnevexServer.GetRankedScores(Rid(), leaderboardId, biggerIsBetter, RANKED_TOP_COUNT, RANKED_AROUND_COUNT, out total);
        if (scores == null)
        {
            SystemEvents.OnLeaderboardRankedUpdateFailed(leaderboardId);
            yield break;
        }

        List<LeaderboardRankedEntry> entries = scores.ConvertAll(s => new LeaderboardRankedEntry(s.Rid, s.Username, s.Score, s.Position, s.RealPosition, EnumUtil.Parse<Language>(s.Language, Language.english)));
        LeaderboardRanked board = new LeaderboardRanked(leaderboardId, entries, total);
        AutoSingleton<SocialManager>.Instance.Leaderboards.SetRankedLeaderboard(board);
        SystemEvents.OnLeaderboardRankedUpdated(board);
    }

    /// <summary>
    /// Posts the fish unless the posted row is already as good; true when posted.
    /// </summary>
    private bool PostFishScore(FishProfile fp, LeaderboardEntry posted)
    {
        long score = Mathf.RoundToInt(fp.GetFactor() * FISH_SCORE_SCALE);
        if (posted != null && posted.Score >= score)
        {
            return false;
        }
        return ValnevexServer.PostScore(Rid(), fp.Config.Id, score, true);
    }

    private static string Rid()
    {
        return BackendCredentialsManager.CurrentCredentials.Rid;
    }
}
