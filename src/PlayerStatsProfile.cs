/*
 * Tracks player statistics as double values keyed by StatsType at three scopes: general, per world
 * id and per fish id. The constructor loads the three maps from a Hashtable, and ToJsonData writes
 * them back in the same "General", "Worlds" and "Fishes" shape. Handlers subscribed in
 * RegisterEvents turn game events into stat changes, either adding to a value through RecordStat
 * or replacing it through UpdateStat, and every write raises the matching GameEvents stats-updated
 * call with the resulting value. World stats recorded without an explicit world id go to the world
 * of the currently selected location and are dropped when no valid location is set; that same
 * location also gates time-spent tracking. StatsTypeExtensions derives loot information from
 * StatsType names by substring matching.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
public static class StatsTypeExtensions
{
    public static bool IsLoot( this StatsType type )
    {
        // Case-insensitive substring test on the enum name, so any member with "loot" anywhere in
        // its name counts, e.g. both lootCoinsSpent and lootCoinsMuseumCollected return true.
        return type.ToString().ToLower().Contains( "loot" );
    }

    /// <summary>
    /// Both sides are lowercased before matching, and the ids are tried in a fixed order (cash,
    /// coin, XP, then tournament bronze, silver, gold and medal), with the first match winning;
    /// reordering the checks changes the result whenever one lowercased id is contained in another.
    /// </summary>
    public static string GetLootId( this StatsType type )
    {
        string str = type.ToString().ToLower();
        if ( str.Contains( LootDatabase.LOOT_CASH_ID.ToLower() ) )
        {
            return LootDatabase.LOOT_CASH_ID;
        }
        else if ( str.Contains( LootDatabase.LOOT_COIN_ID.ToLower() ) )
        {
            return LootDatabase.LOOT_COIN_ID;
        }
        else if ( str.Contains( LootDatabase.LOOT_XP_ID.ToLower() ) )
        {
            return LootDatabase.LOOT_XP_ID;
        }
        else if ( str.Contains( LootDatabase.LOOT_TOURNAMENT_BRONZE_ID.ToLower() ) )
        {
            return LootDatabase.LOOT_TOURNAMENT_BRONZE_ID;
        }
        else if ( str.Contains( LootDatabase.LOOT_TOURNAMENT_SILVER_ID.ToLower() ) )
        {
            return LootDatabase.LOOT_TOURNAMENT_SILVER_ID;
        }
        else if ( str.Contains( LootDatabase.LOOT_TOURNAMENT_GOLD_ID.ToLower() ) )
        {
            return LootDatabase.LOOT_TOURNAMENT_GOLD_ID;
        }
        else if ( str.Contains( LootDatabase.LOOT_TOURNAMENT_MEDAL_ID.ToLower() ) )
        {
            return LootDatabase.LOOT_TOURNAMENT_MEDAL_ID;
        }
        // Reached when no known loot id appears in the name, which includes every non-loot
        // StatsType.
        return string.Empty;
    }
}


public class PlayerStatsProfile : Profile
{
    #region Private Member Vars

    // General stats (ie stats not tied to a specific world)
    private Dictionary<StatsType, double> _generalStats;

    // All the stats tied to a specific world
    private Dictionary<string, Dictionary<StatsType, double>> _worldStats;

    // All the stats tied to a specific fish
    private Dictionary<string, Dictionary<StatsType, double>> _fishStats;

    // Player Reference
    private Player _player;

    // Location chosen by the player
    private LocationConfig _currentLocation = LocationConfig.Invalid;

    // For stats tracking
    private DateTime _timeStarted;

    #endregion

    /// <summary>
    /// The player reference is kept for the fish book and bounty lookups done later in Init and the
    /// handlers.
    /// </summary>
    public PlayerStatsProfile(Player player, Hashtable data) : base(data)
    {
        _player = player;
        _generalStats = new Dictionary<StatsType, double>();
        _worldStats = new Dictionary<string, Dictionary<StatsType, double>>();
        _fishStats = new Dictionary<string, Dictionary<StatsType, double>>();

        // This replaces the dictionary created just above; ExtractStats returns an empty
        // dictionary when "General" is absent.
        _generalStats = ExtractStats( data, "General" );

        // Each "Worlds" entry holds a WorldId and a Stats list; a WorldId repeated in saved data
        // makes Add throw and aborts loading.
        ArrayList worldsList = JsonUtil.ExtractArrayList( data, "Worlds", null, false );
        if ( worldsList != null )
        {
            foreach ( object obj in worldsList )
            {
                Hashtable worldData = obj as Hashtable;

                // string.Empty is passed as the fallback when WorldId is missing.
                string worldId = JsonUtil.ExtractString( worldData, "WorldId", string.Empty, true );
                _worldStats.Add( worldId, ExtractStats( worldData, "Stats" ) );
            }
        }

        // Same layout as the worlds list, keyed by FishId instead; duplicates throw in the same
        // way.
        ArrayList fishesList = JsonUtil.ExtractArrayList( data, "Fishes", null, false );
        if ( fishesList != null )
        {
            foreach ( object obj in fishesList )
            {
                Hashtable fishData = obj as Hashtable;

                string fishId = JsonUtil.ExtractString( fishData, "FishId", string.Empty, true );
                _fishStats.Add( fishId, ExtractStats( fishData, "Stats" ) );
            }
        }
    }

    /// <summary>
    /// gameplayFishScore is overwritten (not added to) from the fish book, once for each configured
    /// world and once for the total, before base.Init runs. Each call also raises a stats-updated
    /// event.
    /// </summary>
    public override void Init()
    {
        // Resets the 'global' stats from the whole dataset of worlds' fish score.
        // Necessary to compensate the backword compatibility changes to this stat.
        foreach ( WorldConfig worldConfig in Databases.WorldDB.GetWorldConfigs() )
        {
            // UpdateWorldStat creates a stats dictionary for a world that has none yet, so after
            // Init every configured world has an entry even if it was never visited.
            UpdateWorldStat( worldConfig.Id, StatsType.gameplayFishScore, _player.FishBook.GetWorldFisherScore( worldConfig ) );
        }

        UpdateGeneralStat( StatsType.gameplayFishScore, _player.FishBook.GetTotalFisherScore() );

        base.Init();
    }

    #region Profile Overrides

    /// <summary>
    /// Each handler added here needs its removal in UnregisterEvents; otherwise it stays subscribed
    /// after unregistering.
    /// </summary>
    protected override void RegisterEvents()
    {
        GameEvents.FishSoldEvent += OnFishSold;
        GameEvents.FishSentToMuseumEvent += OnFishSentToMuseum;
        GameEvents.FishBookFishUpdatedEvent += OnFishbookUpdate;
        GameEvents.GameplayLocationLeftEvent += OnLocationLeft;
        GameEvents.LocationSelectedEvent += OnLocationSelected;
        GameEvents.InventoryChangedEvent += OnInventoryChanged;
        GameEvents.MessageEvent += OnMessage;
        GameEvents.MissionCompletedEvent += OnMissionCompleted;
        GameEvents.MuseumCollectedEvent += OnMuseumCollected;
        GameEvents.TournamentRedeemedEvent += OnTournamentRedeemed;
        GameEvents.GamePausedEvent += OnGamePaused;
    }

    protected override void UnregisterEvents()
    {
        GameEvents.FishSoldEvent -= OnFishSold;
        GameEvents.FishSentToMuseumEvent -= OnFishSentToMuseum;
        GameEvents.FishBookFishUpdatedEvent -= OnFishbookUpdate;
        GameEvents.GameplayLocationLeftEvent -= OnLocationLeft;
        GameEvents.LocationSelectedEvent -= OnLocationSelected;
        GameEvents.InventoryChangedEvent -= OnInventoryChanged;
        GameEvents.MessageEvent -= OnMessage;
        GameEvents.MissionCompletedEvent -= OnMissionCompleted;
        GameEvents.MuseumCollectedEvent -= OnMuseumCollected;
        GameEvents.TournamentRedeemedEvent -= OnTournamentRedeemed;
        GameEvents.GamePausedEvent -= OnGamePaused;
    }

    /// <summary>
    /// Reads a list of {Type, Value} tables under the given key and returns an empty dictionary
    /// when the key is absent.
    /// </summary>
    private Dictionary<StatsType, double> ExtractStats( Hashtable data, string id )
    {
        var stats = new Dictionary<StatsType, double>();
        var statsList = JsonUtil.ExtractArrayList( data, id, null, false );
        if ( statsList != null )
        {
            foreach ( object statsObj in statsList )
            {
                var statsHashtable = statsObj as Hashtable;
                // A missing Type falls back to "invalid", and anything that parses to
                // StatsType.invalid is skipped, so unknown names in saved data are dropped instead
                // of failing the load.
                StatsType type = EnumUtil.Parse( JsonUtil.ExtractString( statsHashtable, "Type", "invalid", true ), StatsType.invalid, true );
                if ( type != StatsType.invalid )
                {
                    double value = JsonUtil.ExtractDouble( statsHashtable, "Value", 0d, true );
                    // Value falls back to 0 when missing; a Type repeated within one list makes
                    // Add throw.
                    stats.Add( type, value );
                }
            }
        }
        return stats;
    }

    public override Hashtable ToJsonData()
    {
        // Flushes the time spent in the current location into locationTimeSpent before saving.
        // UpdateTimeSpent moves the checkpoint to now, so the next flush does not count the same
        // seconds again.
        UpdateTimeSpent( false );
        Hashtable data = new Hashtable();

        data[ "General" ] = SerializeStats( _generalStats );

        ArrayList worldsList = new ArrayList();
        foreach ( var worldPair in _worldStats )
        {
            var worldData = new Hashtable();
            worldData[ "WorldId" ] = worldPair.Key;
            worldData[ "Stats" ] = SerializeStats( worldPair.Value );
            worldsList.Add( worldData );
        }
        data[ "Worlds" ] = worldsList;

        ArrayList fishesList = new ArrayList();
        foreach ( var fishPair in _fishStats )
        {
            var fishData = new Hashtable();
            fishData[ "FishId" ] = fishPair.Key;
            fishData[ "Stats" ] = SerializeStats( fishPair.Value );
            fishesList.Add( fishData );
        }
        data[ "Fishes" ] = fishesList;

        return data;
    }

    /// <summary>
    /// Stat types are written as enum names, which is the form ExtractStats parses back.
    /// </summary>
    private ArrayList SerializeStats( Dictionary<StatsType, double> stats )
    {
        var statsList = new ArrayList();
        foreach ( var stat in stats )
        {
            Hashtable statsData = new Hashtable();
            statsData[ "Type" ] = stat.Key.ToString();
            statsData[ "Value" ] = stat.Value;
            statsList.Add( statsData );
        }
        return statsList;
    }

    #endregion

    #region Event Handling

    private void OnFishSold( FishProfile fp )
    {
        // Normal sales are valued with the fish's regular selling price.
        OnFishSold( fp, fp.GetSellingPrice() );
    }

    private void OnFishSentToMuseum( FishProfile fp )
    {
        // Museum shipments use the museum price but go through the same recording, so they also
        // count toward fishSold.
        OnFishSold( fp, fp.GetMuseumSellingPrice() );
    }

    /// <summary>
    /// Counts the sale for the fish and for the current world, then credits the amount to coins or
    /// cash depending on the sell inventory's loot id. Any other loot id records only the sale
    /// count and the XP.
    /// </summary>
    private void OnFishSold( FishProfile fp, Inventory sellInv )
    {
        RecordFishStat( fp, StatsType.fishSold, 1 );
        RecordWorldStat( StatsType.fishSold, 1 );

        // Difference between fish's currency and income
        if ( sellInv.LootId == LootDatabase.LOOT_COIN_ID )
        {
            RecordFishStat( fp, StatsType.lootCoinsCollected, sellInv.Amount );
            RecordWorldStat( StatsType.lootCoinsCollected, sellInv.Amount );
        }
        else if ( sellInv.LootId == LootDatabase.LOOT_CASH_ID )
        {
            RecordFishStat( fp, StatsType.lootCashCollected, sellInv.Amount );
            RecordWorldStat( StatsType.lootCashCollected, sellInv.Amount );
        }
        // XP from a sale is recorded per fish only; the shown code records world-level
        // lootXPCollected only in OnInventoryChanged.
        RecordFishStat( fp, StatsType.lootXPCollected, fp.GetXP() );
    }

    /// <summary>
    /// Both fish scores are overwritten from the fish book's current totals, the general one and
    /// the one for the updated fish's world.
    /// </summary>
    private void OnFishbookUpdate( FishProfile newProfile, FishProfile oldProfile )
    {
        UpdateGeneralStat( StatsType.gameplayFishScore, _player.FishBook.GetTotalFisherScore() );

        WorldConfig worldConfig = Databases.WorldDB.GetWorldConfig( newProfile.Config.WorldId );
        UpdateWorldStat( worldConfig.Id, StatsType.gameplayFishScore, _player.FishBook.GetWorldFisherScore( worldConfig ) );
    }

    private void OnLocationSelected( LocationConfig lc )
    {
        // The location is set first so that the visit is counted in the newly selected world and
        // so that UpdateTimeSpent sees a valid location and starts the timer.
        _currentLocation = lc;
        RecordWorldStat( StatsType.locationVisited, 1 );

        UpdateTimeSpent( true );
    }

    private void OnLocationLeft( GameplayLocation location )
    {
        // Time is flushed before the location is cleared; in the reverse order UpdateTimeSpent
        // would see an invalid location and drop the last interval.
        UpdateTimeSpent( false );

        _currentLocation = LocationConfig.Invalid;
    }

    private void OnTournamentRedeemed( Tournament t, List<IReward> rewards )
    {
        // The world comes from the tournament's own location, not the current one, so rewards
        // redeemed outside gameplay still reach a world.
        string worldId = Databases.LocationDB.GetLocationConfig( t.Mode.LocationId ).WorldId;
        foreach ( IReward reward in rewards )
        {
            LootReward lootReward = reward as LootReward;
            // Only loot rewards with a positive amount count, and among those only the four
            // tournament loot ids; other rewards are ignored.
            if ( lootReward != null && lootReward.Inventory.Amount > 0 )
            {
                if ( lootReward.Inventory.LootId == LootDatabase.LOOT_TOURNAMENT_BRONZE_ID )
                {
                    RecordGeneralStat( StatsType.lootTournamentBronzeCollected, lootReward.Inventory.Amount );
                    RecordWorldStat( worldId, StatsType.lootTournamentBronzeCollected, lootReward.Inventory.Amount );
                }
                else if ( lootReward.Inventory.LootId == LootDatabase.LOOT_TOURNAMENT_SILVER_ID )
                {
                    RecordGeneralStat( StatsType.lootTournamentSilverCollected, lootReward.Inventory.Amount );
                    RecordWorldStat( worldId, StatsType.lootTournamentSilverCollected, lootReward.Inventory.Amount );
                }
                else if ( lootReward.Inventory.LootId == LootDatabase.LOOT_TOURNAMENT_GOLD_ID )
                {
                    RecordGeneralStat( StatsType.lootTournamentGoldCollected, lootReward.Inventory.Amount );
                    RecordWorldStat( worldId, StatsType.lootTournamentGoldCollected, lootReward.Inventory.Amount );
                }
                else if ( lootReward.Inventory.LootId == LootDatabase.LOOT_TOURNAMENT_MEDAL_ID )
                {
                    RecordGeneralStat( StatsType.lootTournamentMedalCollected, lootReward.Inventory.Amount );
                    RecordWorldStat( worldId, StatsType.lootTournamentMedalCollected, lootReward.Inventory.Amount );
                }
            }
        }
    }

    /// <summary>
    /// The sign of delta selects the spent or collected stat, and spending is stored as a positive
    /// number, e.g. a delta of -50 coins adds 50 to lootCoinsSpent. For XP only gains are recorded,
    /// at both general and world level.
    /// </summary>
    private void OnInventoryChanged( Inventory inv, int delta, EventContext e )
    {
        if ( delta != 0 )
        {
            if ( inv.LootId == LootDatabase.LOOT_COIN_ID )
            {
                if ( delta < 0 )
                {
                    RecordGeneralStat( StatsType.lootCoinsSpent, -delta );
                }
                else if ( delta > 0 )
                {
                    RecordGeneralStat( StatsType.lootCoinsCollected, delta );
                }
            }
            else if ( inv.LootId == LootDatabase.LOOT_CASH_ID )
            {
                if ( delta < 0 )
                {
                    RecordGeneralStat( StatsType.lootCashSpent, -delta );
                }
                else if ( delta > 0 )
                {
                    RecordGeneralStat( StatsType.lootCashCollected, delta );
                }
            }
            else if ( inv.LootId == LootDatabase.LOOT_XP_ID )
            {
                if ( delta > 0 )
                {
                    RecordGeneralStat( StatsType.lootXPCollected, delta );
                    RecordWorldStat( StatsType.lootXPCollected, delta );
                }
            }
        }
    }

    /// <summary>
    /// Each message type is checked independently against the same message. A caught fish counts as
    /// both fishCaught and gameplayFishBite.
    /// </summary>
    private void OnMessage( Message msg )
    {
        var catched = msg as MessageCatchedEntity;
        if ( catched != null )
        {
            var fishEntity = msg.To as FishEntity;
            if ( fishEntity != null )
            {
                RecordWorldStat( StatsType.fishCaught, 1 );
                RecordFishStat( fishEntity.Profile, StatsType.fishCaught, 1 );
                // The special/regular split is the only part of a catch that is also written to
                // the general stats.
                if ( fishEntity.Config.IsSpecial() )
                {
                    RecordWorldStat( StatsType.fishCaughtSpecial, 1 );
                    RecordGeneralStat( StatsType.fishCaughtSpecial, 1 );
                }
                else
                {
                    RecordWorldStat( StatsType.fishCaughtRegular, 1 );
                    RecordGeneralStat( StatsType.fishCaughtRegular, 1 );
                }
                // A caught fish whose profile rating is S also adds to fishCaughtS.
                if ( fishEntity.Profile.GetRating() == Rating.S )
                {
                    RecordWorldStat( StatsType.fishCaughtS, 1 );
                    RecordFishStat( fishEntity.Profile, StatsType.fishCaughtS, 1 );
                }
                RecordWorldStat( StatsType.gameplayFishBite, 1 );
                RecordFishStat( fishEntity.Profile, StatsType.gameplayFishBite, 1 );
            }
        }

        var hookShot = msg as MessageHookShot;
        if ( hookShot != null )
        {
            RecordWorldStat( StatsType.gameplayLineCast, 1 );
        }

        var lineBreak = msg as MessageLineBreak;
        if ( lineBreak != null )
        {
            // The line break is counted per world even when nothing is hooked.
            RecordWorldStat( StatsType.gameplayLineBreak, 1 );

            var hookEntity = lineBreak.To as HookEntity;
            if ( hookEntity != null )
            {
                // A line break with a fish on the hook also adds a bite, so gameplayFishBite
                // totals catches plus line breaks with a fish hooked.
                var fishEntity = hookEntity.GetHookedEntity() as FishEntity;
                if ( fishEntity != null )
                {
                    RecordFishStat( fishEntity.Profile, StatsType.gameplayLineBreak, 1 );
                    RecordWorldStat( StatsType.gameplayFishBite, 1 );
                    RecordFishStat( fishEntity.Profile, StatsType.gameplayFishBite, 1 );
                }
            }
        }

        var fishSpawned = msg as MessageFishSpawned;
        if ( fishSpawned != null )
        {
            var fishEntity = fishSpawned.To as FishEntity;
            if ( fishEntity != null )
            {
                // Counts each spawned fish as seen, which is enough on its own to give that fish
                // an entry in the fish stats.
                RecordFishStat( fishEntity.Profile, StatsType.fishSeen, 1 );
                RecordWorldStat( StatsType.fishSeen, 1 );
            }
        }
    }

    private void OnMissionCompleted( Mission m )
    {
        // Only bounties of the catch-specific kind have a world, taken from the target fish; other
        // bounties are counted in the general stats only.
        if ( _player.Bounties.IsBounty( m ) )
        {
            MissionCatchFishSpecific fishMission = m as MissionCatchFishSpecific;
            if ( fishMission != null )
            {
                RecordWorldStat( fishMission.Fish.WorldId, StatsType.gameplayBountiesCompleted, 1 );
            }
            RecordGeneralStat( StatsType.gameplayBountiesCompleted, 1 );
        }
        else
        {
            // Regular missions are attributed to the world of the mission's configured location.
            RecordWorldStat( m.Config.Location.WorldId, StatsType.gameplayMissionCompleted, 1 );
            RecordGeneralStat( StatsType.gameplayMissionCompleted, 1 );
        }
    }

    private void OnMuseumCollected( Dictionary<MuseumProfile, Inventory> collected )
    {
        foreach ( var pair in collected )
        {
            var inv = pair.Value;
            // Only coin payouts are counted, per museum world and in total.
            if ( inv.LootId == LootDatabase.LOOT_COIN_ID )
            {
                RecordWorldStat( pair.Key.WorldId, StatsType.lootCoinsMuseumCollected, inv.Amount );
                RecordGeneralStat( StatsType.lootCoinsMuseumCollected, inv.Amount );
            }
        }
    }

    private void OnGamePaused( bool pause )
    {
        // Pausing flushes the elapsed time and resuming restarts the timer.
        UpdateTimeSpent( !pause );
    }

    /// <summary>
    /// Works as a checkpoint: a stop records the seconds since _timeStarted and moves _timeStarted
    /// to now. Example: select a location at 0s, save at 30s (records 30), leave at 45s (records
    /// 15), for a total of 45.
    /// </summary>
    private void UpdateTimeSpent( bool start )
    {
        // Time is only tracked while the player is in a valid location, so pause/resume
        // events received outside of a location are ignored.
        if ( _currentLocation.IsValid() )
        {
            if ( start )
            {
                _timeStarted = DateTime.UtcNow;
            }
            else
            {
                var now = DateTime.UtcNow;
                var timespan = now - _timeStarted;
                // TotalSeconds keeps fractions of a second, which is why stats are stored as
                // doubles.
                RecordWorldStat( StatsType.locationTimeSpent, timespan.TotalSeconds );
                _timeStarted = now;
            }
        }
    }
    #endregion

    #region Public Interface

    /// <summary>
    /// Gets the list of fishes the player has encountered.
    /// </summary>
    /// <returns>List of fishes the player has encountered.</returns>
    public List<FishConfig> GetFishesEncountered()
    {
        // Any fish with at least one stat entry counts, even one that was only seen. Ids whose
        // config is not valid are skipped, and the list follows the dictionary's enumeration
        // order.
        List<FishConfig> list = new List<FishConfig>();

        foreach ( var pair in _fishStats )
        {
            FishConfig fishConfig = Databases.FishDB.GetFishConfig( pair.Key );
            if ( fishConfig.IsValid() )
                list.Add( fishConfig );
        }

        return list;
    }

    /// <summary>
    /// Gets the fish profile the player has caught with the highest market price
    /// </summary>
    /// <returns>The fish profile.</returns>
    public FishProfile GetBestCatch()
    {
        return GetBestCatch( _player.FishBook.GetFishProfiles() );
    }

    /// <summary>
    /// Gets the highest market price fish of the given config.
    /// </summary>
    /// <returns>The fish profile of the given config with the highest market price.</returns>
    /// <param name="fc">FishConfig to get the best catch for.</param>
    public FishProfile GetFishBestCatch( FishConfig fc )
    {
        // Returns the fish book's profile for this config directly, without any price comparison.
        return _player.FishBook.GetFishProfile( fc );
    }

    /// <summary>
    /// Gets the fish profile the player has caught with the highest market price
    /// in the given world
    /// </summary>
    /// <returns>The fish profile.</returns>
    public FishProfile GetWorldBestCatch( WorldConfig world )
    {
        return GetBestCatch( _player.FishBook.GetWorldFishProfiles( world ) );
    }

    // Gets the fish profile with the highest market price from the given collection
    private FishProfile GetBestCatch( IEnumerable<FishProfile> profiles )
    {
        // Returns null for an empty collection; ties keep the earlier profile because only a
        // strictly higher price replaces it.
        FishProfile best = null;
        foreach ( var profile in profiles )
        {
            if ( best == null || profile.GetSellingPrice().Amount > best.GetSellingPrice().Amount )
            {
                best = profile;
            }
        }
        return best;
    }

    /// <summary>
    /// Gets a general stat.
    /// </summary>
    /// <returns>The general stat recorded value.</returns>
    /// <param name="type">Stat type.</param>
    public double GetGeneralStat( StatsType type )
    {
        // When the general value is 0 or missing, the world values are summed instead, and the
        // fish values only if that sum is also 0. Example: no general fishCaught and two worlds
        // with 3 and 4 gives 7.
        double value = 0;

        // General value recorded
        value = GetStat( _generalStats, type );

        if ( value == 0 )
        {
            // Check the world stats, a stat could be in a world stat and not in a general stat
            foreach ( var pair in _worldStats )
            {
                if ( pair.Value.ContainsKey( type ) )
                {
                    value += pair.Value[ type ];
                }
            }

            if ( value == 0 )
            {
                // Same as above but check to see if the stat is in the fish map
                foreach ( var pair in _fishStats )
                {
                    if ( pair.Value.ContainsKey( type ) )
                    {
                        value += pair.Value[ type ];
                    }
                }
            }
        }

        return value;
    }

    /// <summary>
    /// Gets a world stat.
    /// </summary>
    /// <returns>The world stat recorded value.</returns>
    /// <param name="worldId">World id.</param>
    /// <param name="type">Stat type.</param>
    public double GetWorldStat( string worldId, StatsType type )
    {
        // An empty id or unknown world gives 0 rather than throwing.
        if ( !string.IsNullOrEmpty( worldId ) && _worldStats.ContainsKey( worldId ) )
            return GetStat( _worldStats[ worldId ], type );
        return 0;
    }

    /// <summary>
    /// Gets a fish stat.
    /// </summary>
    /// <returns>The fish stat recorded value.</returns>
    /// <param name="fishId">Fish id.</param>
    /// <param name="type">Stat type.</param>
    public double GetFishStat( string fishId, StatsType type )
    {
        if ( !string.IsNullOrEmpty( fishId ) && _fishStats.ContainsKey( fishId ) )
        {
            return GetStat( _fishStats[ fishId ], type );
        }
        return 0;
    }

    // Helper to get a recorded value
    private double GetStat( Dictionary<StatsType, double> stats, StatsType type )
    {
        if ( stats.ContainsKey( type ) )
        {
            return stats[ type ];
        }
        return 0;
    }

    /// <summary>
    /// The event carries the value after GetGeneralStat's fallback, not just the stored entry.
    /// </summary>
    private void RecordGeneralStat( StatsType type, double value )
    {
        RecordStat( _generalStats, type, value );

        GameEvents.OnStatsGeneralUpdated( type, GetGeneralStat( type ) );
    }

    /// <summary>
    /// Nothing is recorded when no valid location is selected.
    /// </summary>
    private void RecordWorldStat( StatsType type, double value )
    {
        if ( _currentLocation.IsValid() )
        {
            RecordWorldStat( _currentLocation.WorldId, type, value );
        }
    }

    /// <summary>
    /// The world's stats dictionary is created on its first record.
    /// </summary>
    private void RecordWorldStat( string worldId, StatsType type, double value )
    {
        if ( !string.IsNullOrEmpty( worldId ) && !_worldStats.ContainsKey( worldId ) )
            _worldStats.Add( worldId, new Dictionary<StatsType, double>() );

        RecordStat( _worldStats[ worldId ], type, value );

        GameEvents.OnStatsWorldUpdated( type, GetWorldStat( worldId, type ) );
    }

    /// <summary>
    /// A null profile is ignored; the fish dictionary is created on that fish's first record.
    /// </summary>
    private void RecordFishStat( FishProfile fp, StatsType type, double value )
    {
        if ( fp != null )
        {
            string fishId = fp.Config.Id;
            if ( !string.IsNullOrEmpty( fishId ) && !_fishStats.ContainsKey( fishId ) )
                _fishStats.Add( fishId, new Dictionary<StatsType, double>() );
            RecordStat( _fishStats[ fishId ], type, value );

            GameEvents.OnStatsFishUpdated( type, GetFishStat( fishId, type ) );
        }
    }

    /// <summary>
    /// Replaces the value instead of adding to it, for values such as scores that are recomputed as
    /// whole totals.
    /// </summary>
    private void UpdateGeneralStat( StatsType type, double value )
    {
        UpdateStat( _generalStats, type, value );

        GameEvents.OnStatsGeneralUpdated( type, GetGeneralStat( type ) );
    }

    private void UpdateWorldStat( string worldId, StatsType type, double value )
    {
        if ( !string.IsNullOrEmpty( worldId ) && !_worldStats.ContainsKey( worldId ) )
            _worldStats.Add( worldId, new Dictionary<StatsType, double>() );

        UpdateStat( _worldStats[ worldId ], type, value );

        GameEvents.OnStatsWorldUpdated( type, GetWorldStat( worldId, type ) );
    }

    #endregion

    // Helper to record a value, adds it if not previously recorded
    private void RecordStat( Dictionary<StatsType, double> stats, StatsType type, double value )
    {
        // The first record inserts the value and later ones add to it, e.g. recording 1 twice
        // gives 2.
        if ( !stats.ContainsKey( type ) )
        {
            stats.Add( type, value );
        }
        else
        {
            stats[ type ] += value;
        }
    }

    /// <summary>
    /// Replaces any stored value, so repeated calls keep only the latest value.
    /// </summary>
    private void UpdateStat( Dictionary<StatsType, double> stats, StatsType type, double value )
    {
        if ( !stats.ContainsKey( type ) )
        {
            stats.Add( type, value );
        }
        else
        {
            stats[ type ] = value;
        }
    }
}
