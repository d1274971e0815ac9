/*
 * Contract for a platform leaderboard: it posts a score to a leaderboard id and requests its
 * scores.
 */
using UnityEngine;

public interface ISocialLeaderboard
{
    SocialPlatformType GetPlatformType();
    void               PostScore(string leaderboardId, int score);
    void               GetScores(string leaderboardId);
}
