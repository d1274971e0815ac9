/*
 * Defines the actions and categories that an event context can carry, covering sessions, gameplay,
 * purchases, in-game spending and in-game income.
 */
using UnityEngine;

public enum EventContextAction
{
    /// <summary>
    /// Invalid is member zero, so an unset EventContextAction field or default(EventContextAction)
    /// reads as invalid rather than as a real action.
    /// </summary>
    invalid,
    boot,
    sessionStart,
    lineCast,
    iap,
    attackUpgrade,
    reelSpeedUpgrade,
    lineLengthUpgrade,
    castDistanceUpgrade,
    gearRefill,
    gearConsume,
    fishSold,
    fishSentToMuseum,
    gearSold,
    missionRedeemed,
    achievementRedeemed,
    museumCollect,
    videoRewardClaimed,
    starCountChanged,
    lootConvert,
    tournamentEntryFee,
    tradeOffer,
    backendReward,
    tapjoyPlacementReward,
    tapjoyOfferwallReward,
    randomReward,
    fishBookReward,
    inviteLadder,
    tournamentReward,
    bountyRedeemed,
    aquariumIncreaseCapacity,
    aquariumAutoGrow,
    aquariumFishSold,
    powerup,
    tutorial,
    adWatched,
    worldUnlocked,
    locationUnlocked
}

public enum EventContextCategory
{
    sessionActivity,
    gameplay,
    inAppPurchase,
    inGameExpense,
    inGameIncome
}
