/*
 * Static events through which game systems announce what happened: pausing, loot, the fish book,
 * gear, inventory, the museum, world and location choice, stats, stars, missions and achievements,
 * the aquarium, rewards, the shop, news, modes and tournaments. Each OnX checks for subscribers
 * and then calls them synchronously, in subscription order, on the caller's thread; a handler that
 * throws stops the ones after it, and the exception reaches whoever raised the event. Because the
 * events are static, a subscriber stays referenced until it unsubscribes, as the menus here do by
 * pairing += in OnEnable with -= in OnDisable.
 */
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The game's event hub: each OnX raises XEvent for its listeners.
/// </summary>
public static class GameEvents
{
    public static event Action<bool> GamePausedEvent;
    /// <summary>
    /// One event carries both directions, true for pause and false for resume, so each listener
    /// branches on the flag.
    /// </summary>
    public static void OnGamePaused(bool pause) { if (GamePausedEvent != null) GamePausedEvent(pause); }
    public static event Action<string, MovingBody> LootSpawnedEvent;
    public static void OnLootSpawned(string lootId, MovingBody body) { if (LootSpawnedEvent != null) LootSpawnedEvent(lootId, body); }
    /// <summary>
    /// Spawning passes the loot id and its moving body, but collection passes only the id, so a
    /// listener pairing the two has only the id to go on.
    /// </summary>
    public static event Action<string> LootCollectedEvent;
    public static void OnLootCollected(string lootId) { if (LootCollectedEvent != null) LootCollectedEvent(lootId); }
    public static event Action<Message> MessageEvent;
    public static void OnMessage(Message message) { if (MessageEvent != null) MessageEvent(message); }
    /// <summary>
    /// Carries no arguments; it only announces that the main menu was shown.
    /// </summary>
    public static event Action MainMenuShownEvent;
    public static void OnMainMenuShown() { if (MainMenuShownEvent != null) MainMenuShownEvent(); }
    /// <summary>
    /// The new profile comes first and the old one second; swapping them in a handler reads the
    /// change backwards.
    /// </summary>
    public static event Action<FishProfile, FishProfile> FishBookFishUpdatedEvent;
    public static void OnFishBookFishUpdated(FishProfile newProfile, FishProfile oldProfile) { if (FishBookFishUpdatedEvent != null) FishBookFishUpdatedEvent(newProfile, oldProfile); }
    /// <summary>
    /// The three fish book reward events carry growing payloads: claimable has the entry, claimed
    /// adds the rating, and redeemed adds the reward list.
    /// </summary>
    public static event Action<FishBookConfig> FishBookEntryRewardClaimableEvent;
    public static void OnFishBookEntryRewardClaimable(FishBookConfig entry) { if (FishBookEntryRewardClaimableEvent != null) FishBookEntryRewardClaimableEvent(entry); }
    public static event Action<FishBookConfig, Rating> FishBookEntryRewardClaimedEvent;
    public static void OnFishBookEntryRewardClaimed(FishBookConfig config, Rating rating) { if (FishBookEntryRewardClaimedEvent != null) FishBookEntryRewardClaimedEvent(config, rating); }
    public static event Action<FishBookConfig, Rating, List<IReward>> FishBookEntryRewardRedeemedEvent;
    public static void OnFishBookEntryRewardRedeemed(FishBookConfig config, Rating rating, List<IReward> rewards) { if (FishBookEntryRewardRedeemedEvent != null) FishBookEntryRewardRedeemedEvent(config, rating, rewards); }
    /// <summary>
    /// Gear additions and changes both carry an EventContext next to the gear.
    /// </summary>
    public static event Action<Gear, EventContext> GearInventoryAddedEvent;
    public static void OnGearInventoryAdded(Gear gear, EventContext context) { if (GearInventoryAddedEvent != null) GearInventoryAddedEvent(gear, context); }
    public static event Action<Gear, EventContext> GearInventoryChangedEvent;
    public static void OnGearInventoryChanged(Gear gear, EventContext context) { if (GearInventoryChangedEvent != null) GearInventoryChangedEvent(gear, context); }
    /// <summary>
    /// Equipping passes only the gear; nothing says which item it replaced.
    /// </summary>
    public static event Action<Gear> GearEquippedChangedEvent;
    public static void OnGearEquippedChanged(Gear gear) { if (GearEquippedChangedEvent != null) GearEquippedChangedEvent(gear); }
    public static event Action<Gear, Price> GearUpgradedEvent;
    /// <summary>
    /// The refill amount is a plain int, and EventContextIncomeGearRefill and
    /// EventContextExpenseGearRefill take the same gear and amount.
    /// </summary>
    public static event Action<Gear, int> GearRefillEvent;
    public static void OnGearRefill(Gear gear, int amount) { if (GearRefillEvent != null) GearRefillEvent(gear, amount); }
    public static event Action<Gear> GearSoldEvent;
    public static void OnGearSold(Gear gear) { if (GearSoldEvent != null) GearSoldEvent(gear); }
    /// <summary>
    /// Viewing customizations passes just the GearType that was viewed.
    /// </summary>
    public static event Action<GearType> CustomizationsViewedEvent;
    public static void OnCustomizationsViewed(GearType type) { if (CustomizationsViewedEvent != null) CustomizationsViewedEvent(type); }
    /// <summary>
    /// The context's runtime type, such as EventContextIncomeShopPurchase or
    /// EventContextExpenseLootConvert, is what tells the cause, since those subtypes declare no
    /// fields.
    /// </summary>
    public static event Action<Inventory, int, EventContext> InventoryChangedEvent;
    public static void OnInventoryChanged(Inventory inventory, int delta, EventContext context) { if (InventoryChangedEvent != null) InventoryChangedEvent(inventory, delta, context); }
    /// <summary>
    /// The full museum is passed, so listeners know which one filled up.
    /// </summary>
    public static event Action<MuseumProfile> MuseumFullEvent;
    public static void OnMuseumFull(MuseumProfile museum) { if (MuseumFullEvent != null) MuseumFullEvent(museum); }
    /// <summary>
    /// One event covers every museum collected at once, mapping each museum profile to an
    /// inventory.
    /// </summary>
    public static event Action<Dictionary<MuseumProfile, Inventory>> MuseumCollectedEvent;
    public static void OnMuseumCollected(Dictionary<MuseumProfile, Inventory> collected) { if (MuseumCollectedEvent != null) MuseumCollectedEvent(collected); }
    /// <summary>
    /// Carries no value, so listeners must read the new factor themselves.
    /// </summary>
    public static event Action MuseumValueFactorChangedEvent;
    public static void OnMuseumValueFactorChanged() { if (MuseumValueFactorChangedEvent != null) MuseumValueFactorChangedEvent(); }
    /// <summary>
    /// Selecting and unlocking a world are separate events with the same WorldConfig argument.
    /// </summary>
    public static event Action<WorldConfig> WorldSelectedEvent;
    public static void OnWorldSelected(WorldConfig world) { if (WorldSelectedEvent != null) WorldSelectedEvent(world); }
    public static event Action<WorldConfig> WorldUnlockedEvent;
    public static void OnWorldUnlocked(WorldConfig world) { if (WorldUnlockedEvent != null) WorldUnlockedEvent(world); }
    /// <summary>
    /// Selection passes the location's config, while the load and leave events below pass the live
    /// GameplayLocation.
    /// </summary>
    public static event Action<LocationConfig> LocationSelectedEvent;
    public static void OnLocationSelected(LocationConfig location) { if (LocationSelectedEvent != null) LocationSelectedEvent(location); }
    /// <summary>
    /// Loaded and left both pass the GameplayLocation, the same type Program reads through
    /// GameManager.Instance.Location.
    /// </summary>
    public static event Action<GameplayLocation> GameplayLocationLoadedEvent;
    public static void OnGameplayLocationLoaded(GameplayLocation location) { if (GameplayLocationLoadedEvent != null) GameplayLocationLoadedEvent(location); }
    public static event Action<GameplayLocation> GameplayLocationLeftEvent;
    public static void OnGameplayLocationLeft(GameplayLocation location) { if (GameplayLocationLeftEvent != null) GameplayLocationLeftEvent(location); }
    /// <summary>
    /// A change of time of day carries only the new value.
    /// </summary>
    public static event Action<TimeOfDay> TimeOfDayChangedEvent;
    public static void OnTimeOfDayChanged(TimeOfDay timeOfDay) { if (TimeOfDayChangedEvent != null) TimeOfDayChangedEvent(timeOfDay); }
    /// <summary>
    /// General, world and fish stats share one signature, so a handler meant for one scope can be
    /// attached to another by mistake.
    /// </summary>
    public static event Action<StatsType, double> StatsGeneralUpdatedEvent;
    public static void OnStatsGeneralUpdated(StatsType type, double value) { if (StatsGeneralUpdatedEvent != null) StatsGeneralUpdatedEvent(type, value); }
    public static event Action<StatsType, double> StatsWorldUpdatedEvent;
    public static void OnStatsWorldUpdated(StatsType type, double value) { if (StatsWorldUpdatedEvent != null) StatsWorldUpdatedEvent(type, value); }
    public static event Action<StatsType, double> StatsFishUpdatedEvent;
    public static void OnStatsFishUpdated(StatsType type, double value) { if (StatsFishUpdatedEvent != null) StatsFishUpdatedEvent(type, value); }
    public static event Action StarsPopupDismissedEvent;
    public static void OnStarsPopupDismissed() { if (StarsPopupDismissedEvent != null) StarsPopupDismissedEvent(); }
    /// <summary>
    /// The redeemed variant repeats locationId, type and newStarCount and adds the rewards;
    /// EventContextIncomeStarCountChanged takes the same location id and count.
    /// </summary>
    public static event Action<string, StarType, int> StarCountChangedEvent;
    public static void OnStarCountChanged(string locationId, StarType type, int newStarCount) { if (StarCountChangedEvent != null) StarCountChangedEvent(locationId, type, newStarCount); }
    public static event Action<string, StarType, int, List<IReward>> StarCountChangedRedeemedEvent;
    public static void OnStarCountChangedRedeemed(string locationId, StarType type, int newStarCount, List<IReward> rewards) { if (StarCountChangedRedeemedEvent != null) StarCountChangedRedeemedEvent(locationId, type, newStarCount, rewards); }
    /// <summary>
    /// ContentBounties ignores the list passed here and re-reads the bounties from the player.
    /// </summary>
    public static event Action<List<Mission>> BountiesGeneratedEvent;
    public static void OnBountiesGenerated(List<Mission> bounties) { if (BountiesGeneratedEvent != null) BountiesGeneratedEvent(bounties); }
    /// <summary>
    /// A mission has three events, completed, claimed and redeemed; only redeemed carries rewards,
    /// and ContentBounties rebuilds its rows on it.
    /// </summary>
    public static event Action<Mission> MissionCompletedEvent;
    public static void OnMissionCompleted(Mission mission) { if (MissionCompletedEvent != null) MissionCompletedEvent(mission); }
    public static event Action<Mission> MissionClaimedEvent;
    public static void OnMissionClaimed(Mission mission) { if (MissionClaimedEvent != null) MissionClaimedEvent(mission); }
    public static event Action<Mission, List<IReward>> MissionRedeemedEvent;
    public static void OnMissionRedeemed(Mission mission, List<IReward> rewards) { if (MissionRedeemedEvent != null) MissionRedeemedEvent(mission, rewards); }
    /// <summary>
    /// ContentAchievements redraws its counts whenever this is raised.
    /// </summary>
    public static event Action<Achievement> AchievementClaimedEvent;
    public static void OnAchievementClaimed(Achievement achievement) { if (AchievementClaimedEvent != null) AchievementClaimedEvent(achievement); }
    public static event Action<Achievement, List<IReward>> AchievementRedeemedEvent;
    public static void OnAchievementRedeemed(Achievement achievement, List<IReward> rewards) { if (AchievementRedeemedEvent != null) AchievementRedeemedEvent(achievement, rewards); }
    /// <summary>
    /// Selling a fish and sending one to the museum each pass a single FishProfile.
    /// </summary>
    public static event Action<FishProfile> FishSoldEvent;
    public static void OnFishSold(FishProfile fish) { if (FishSoldEvent != null) FishSoldEvent(fish); }
    public static event Action<FishProfile> FishSentToMuseumEvent;
    public static void OnFishSentToMuseum(FishProfile fish) { if (FishSentToMuseumEvent != null) FishSentToMuseumEvent(fish); }
    /// <summary>
    /// Both aquarium events pass the fish along with an AquariumProfile.
    /// </summary>
    public static event Action<FishProfile, AquariumProfile> FishAddedToAquariumEvent;
    public static void OnFishAddedToAquarium(FishProfile fish, AquariumProfile aquarium) { if (FishAddedToAquariumEvent != null) FishAddedToAquariumEvent(fish, aquarium); }
    public static event Action<FishProfile, AquariumProfile> AquariumFishSoldEvent;
    public static void OnAquariumFishSold(FishProfile fish, AquariumProfile aquarium) { if (AquariumFishSoldEvent != null) AquariumFishSoldEvent(fish, aquarium); }
    /// <summary>
    /// Random rewards pass their config rather than the rewards given.
    /// </summary>
    public static event Action<RandomRewardConfig> RandomRewardClaimedEvent;
    public static void OnRandomRewardClaimed(RandomRewardConfig config) { if (RandomRewardClaimedEvent != null) RandomRewardClaimedEvent(config); }
    /// <summary>
    /// Carries the same PlacementId type that EventContextIncomeVideoReward takes.
    /// </summary>
    public static event Action<PlacementId> VideoRewardClaimedEvent;
    public static void OnVideoRewardClaimed(PlacementId placement) { if (VideoRewardClaimedEvent != null) VideoRewardClaimedEvent(placement); }
    /// <summary>
    /// Invite rewards pass a single IReward rather than a list.
    /// </summary>
    public static event Action<IReward> InviteRewardRedeemedEvent;
    public static void OnInviteRewardRedeemed(IReward reward) { if (InviteRewardRedeemedEvent != null) InviteRewardRedeemedEvent(reward); }
    public static event Action<PowerupConfig> PowerupReceivedEvent;
    /// <summary>
    /// One event serves both shops; isInGameShop tells them apart.
    /// </summary>
    public static event Action<string, bool> ShopVisitedEvent;
    public static void OnShopVisited(string shopId, bool isInGameShop) { if (ShopVisitedEvent != null) ShopVisitedEvent(shopId, isInGameShop); }
    public static event Action<ProductConfig> ProductPurchaseEvent;
    public static void OnProductPurchase(ProductConfig product) { if (ProductPurchaseEvent != null) ProductPurchaseEvent(product); }
    /// <summary>
    /// News arrives as an INews, one item per raise.
    /// </summary>
    public static event Action<INews> NewsAddedEvent;
    public static void OnNewsAdded(INews news) { if (NewsAddedEvent != null) NewsAddedEvent(news); }
    /// <summary>
    /// Mode registration and score changes are separate events; the score is an int.
    /// </summary>
    public static event Action<Mode> ModeRegisteredEvent;
    public static void OnModeRegistered(Mode mode) { if (ModeRegisteredEvent != null) ModeRegisteredEvent(mode); }
    public static event Action<Mode, int> ModeScoreChangedEvent;
    public static void OnModeScoreChanged(Mode mode, int score) { if (ModeScoreChangedEvent != null) ModeScoreChangedEvent(mode, score); }
    /// <summary>
    /// Tournaments become available and expire in batches, each event passing a whole list.
    /// </summary>
    public static event Action<List<Tournament>> TournamentsAvailableEvent;
    public static void OnTournamentsAvailable(List<Tournament> tournaments) { if (TournamentsAvailableEvent != null) TournamentsAvailableEvent(tournaments); }
    public static event Action<List<Tournament>> TournamentsExpiredEvent;
    public static void OnTournamentsExpired(List<Tournament> tournaments) { if (TournamentsExpiredEvent != null) TournamentsExpiredEvent(tournaments); }
    /// <summary>
    /// Success and failure of a claim are separate events, and only success carries the rewards.
    /// </summary>
    public static event Action<Tournament, List<IReward>> TournamentClaimedEvent;
    public static void OnTournamentClaimed(Tournament tournament, List<IReward> rewards) { if (TournamentClaimedEvent != null) TournamentClaimedEvent(tournament, rewards); }
    public static event Action<Tournament> TournamentClaimFailedEvent;
    public static void OnTournamentClaimFailed(Tournament tournament) { if (TournamentClaimFailedEvent != null) TournamentClaimFailedEvent(tournament); }
    public static event Action<Tournament, List<IReward>> TournamentRedeemedEvent;
    public static void OnTournamentRedeemed(Tournament tournament, List<IReward> rewards) { if (TournamentRedeemedEvent != null) TournamentRedeemedEvent(tournament, rewards); }
    /// <summary>
    /// Entries have separate added and entered events, each passing the TournamentEntry.
    /// </summary>
    public static event Action<TournamentEntry> TournamentEntryAddedEvent;
    public static void OnTournamentEntryAdded(TournamentEntry entry) { if (TournamentEntryAddedEvent != null) TournamentEntryAddedEvent(entry); }
    public static event Action<TournamentEntry> TournamentEntryEnteredEvent;
    public static void OnTournamentEntryEntered(TournamentEntry entry) { if (TournamentEntryEnteredEvent != null) TournamentEntryEnteredEvent(entry); }
    /// <summary>
    /// The tournament profile is passed whole on any change.
    /// </summary>
    public static event Action<TournamentProfile> TournamentProfileChangedEvent;
    public static void OnTournamentProfileChanged(TournamentProfile profile) { if (TournamentProfileChangedEvent != null) TournamentProfileChangedEvent(profile); }
    /// <summary>
    /// Both social tournament events carry a DateTime with their context;
    /// FriendTournamentContextData is read and written by its own FromJsonData and ToJsonData.
    /// </summary>
    public static event Action<DateTime, FriendTournamentContextData> TournamentFriendCreatedEvent;
    public static void OnTournamentFriendCreated(DateTime timestamp, FriendTournamentContextData context) { if (TournamentFriendCreatedEvent != null) TournamentFriendCreatedEvent(timestamp, context); }
    public static event Action<DateTime, TournamentScoreContextData> TournamentScoreBeatenEvent;
    public static void OnTournamentScoreBeaten(DateTime timestamp, TournamentScoreContextData context) { if (TournamentScoreBeatenEvent != null) TournamentScoreBeatenEvent(timestamp, context); }
}
