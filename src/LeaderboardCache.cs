/*
 * Pairs a Leaderboard with the DateTime timestamp at which it was stored.
 */
using UnityEngine;
using System;
using Prime31;

struct LeaderboardCache
{
    public Leaderboard Leaderboard;
    public DateTime    TimeStamp;
};
