/*
 * Defines how a leaderboard entry value is formatted and which kinds of leaderboard exist.
 */
using UnityEngine;
using System;

[System.Serializable]
public enum LeaderboardEntryFormat
{
	normal,
	mass,
	length
}

public enum LeaderboardType
{
	ratedSFishCaught,
	leaderbardTournamentMedals,
	leaderbardRating,
	progression
}
