/*
 * Lists the kinds of mission goal, from aquarium and catch goals to selling, with invalid set to
 * -1.
 */
using UnityEngine;

public enum MissionType
{
    addFishToAquarium,
    catchFish,
    catchFishRarity,
    catchFishRating,
    catchFishSpecial,
    catchFishSpecific,
    catchFishMaxThrow,
    sellFishAmount,
    invalid = -1
}
