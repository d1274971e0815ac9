/*
 * Counts of play statistics, each with an explicit number that does not follow declaration order;
 * for example, fishCaughtRegular is 16 while fishCaught is 0.
 */
using UnityEngine;

[System.Serializable]
public enum StatsType
{
    /// <summary>
    /// The numbers 0 to 23 are all taken, so a new member needs 24 or higher to stay distinct;
    /// invalid is -1.
    /// </summary>
    invalid = -1,
    fishCaught = 0,
    fishCaughtRegular = 16,
    fishCaughtS = 15,
    fishCaughtSpecial = 13,
    fishSeen = 14,
    fishSold = 1,
    locationVisited = 2,
    locationTimeSpent = 12,
    lootCoinsCollected = 3,
    lootCoinsSpent = 4,
    lootCashCollected = 5,
    lootCashSpent = 6,
    lootCoinsMuseumCollected = 17,
    lootTournamentGoldCollected = 19,
    lootTournamentSilverCollected = 20,
    lootTournamentBronzeCollected = 21,
    lootTournamentMedalCollected = 22,
    lootXPCollected = 7,
    gameplayBountiesCompleted = 18,
    gameplayFishBite = 8,
    gameplayFishScore = 23,
    gameplayLineBreak = 9,
    gameplayLineCast = 10,
    gameplayMissionCompleted = 11
}
