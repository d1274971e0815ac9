/*
 * Defines where location notifications point to, the three completion flags for a location's
 * progress, and the kinds of stars a location awards.
 */
using UnityEngine;

public enum LocationNotificationTarget
{
    none,
    aquarium,
    friendScore,
    friendCatch,
    achievement,
    mission,
    bounty,
    museums,
    tournamentScore,
    tournamentEnded
}

/// <summary>
/// Each flag matches one LocationStarType member: regular fish, special fish and missions.
/// </summary>
public struct LocationProgressData
{
    public bool RegularFishCompleted;
    public bool SpecialFishCompleted;
    public bool MissionClaimed;
}

[System.Serializable]
public enum LocationStarType
{
    regularFish,
    specialFish,
    missions
}
