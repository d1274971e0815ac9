/*
 * Holds one instance of each config database and fills them all in Load. Every property is null
 * until Load runs, and only Load can set one. Each Parse creates a fresh database, reads its table
 * from Resources by name and returns it even when the table is missing, so no property is null
 * after Load. Calling Load again swaps in new instances, while references kept from before still
 * point at the old ones.
 */
using UnityEngine;

/// <summary>
/// The parsed config databases, each read from the Resources table named by its GetConfigName.
/// </summary>
public static class Databases
{
    public static StringDatabase StringDB { get; private set; }
    public static KeyValueDatabase KeyValueDB { get; private set; }
    public static LootDatabase LootDB { get; private set; }
    public static WorldDatabase WorldDB { get; private set; }
    public static LocationDatabase LocationDB { get; private set; }
    public static FishDatabase FishDB { get; private set; }
    public static FishBookDatabase FishBookDB { get; private set; }
    public static GearDatabase GearDB { get; private set; }
    public static RewardDatabase RewardDB { get; private set; }
    public static ProductDatabase ProductDB { get; private set; }
    public static ModeDatabase ModeDB { get; private set; }
    public static TournamentDatabase TournamentDB { get; private set; }
    public static TournamentBracketsDatabase TournamentBracketsDB { get; private set; }
    public static CreditsDatabase CreditsDB { get; private set; }
    public static InviteLadderDatabase InviteLadderDB { get; private set; }
    public static AchievementDatabase AchievementDB { get; private set; }
    public static RandomRewardDatabase RandomRewardDB { get; private set; }

    /// <summary>
    /// Recreates every database from its table. GearDB comes before RewardDB, whose parse adds
    /// rewards for the gear.
    /// </summary>
    public static void Load()
    {
        StringDB = Parse(new StringDatabase());
        KeyValueDB = Parse(new KeyValueDatabase());
        LootDB = Parse(new LootDatabase());
        WorldDB = Parse(new WorldDatabase());
        LocationDB = Parse(new LocationDatabase());
        FishDB = Parse(new FishDatabase());
        FishBookDB = Parse(new FishBookDatabase());
        GearDB = Parse(new GearDatabase());
        RewardDB = Parse(new RewardDatabase());
        ProductDB = Parse(new ProductDatabase());
        ModeDB = Parse(new ModeDatabase());
        TournamentDB = Parse(new TournamentDatabase());
        TournamentBracketsDB = Parse(new TournamentBracketsDatabase());
        CreditsDB = Parse(new CreditsDatabase());
        InviteLadderDB = Parse(new InviteLadderDatabase());
        AchievementDB = Parse(new AchievementDatabase());
        RandomRewardDB = Parse(new RandomRewardDatabase());
    }

    /// <summary>
    /// A missing table leaves the database empty.
    /// </summary>
    private static T Parse<T>(T database) where T : IDatabase
    {
        // An asset under that name that isn't text also counts as missing.
        TextAsset table = Resources.Load(database.GetConfigName()) as TextAsset;
        if (table == null)
        {
            // Logging and carrying on with an empty database lets the other tables still load.
            Debug.LogWarning("Missing config table: " + database.GetConfigName());
        }
        else
        {
            database.ParseConfig(table.text);
        }
        // Returned as T, so each property gets its concrete type without a cast.
        return database;
    }
}
