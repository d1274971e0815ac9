/*
 * Pairs a LeaderboardRanked with the DateTime timestamp at which it was stored.
 */
using System;
using UnityEngine;

struct LeaderboardRankedCache
{
    public LeaderboardRanked Leaderboard;
    public DateTime          TimeStamp;
};
