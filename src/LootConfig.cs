/// <summary>
/// One loot or currency: its type (e.g. LootDatabase.LOOTTYPE_TOURNAMENT) and the most a player
/// may hold (0 or less: no cap).
/// </summary>
public struct LootConfig
{
    public string Id;
    public string Type;
    public int MaxInventory;

    public static LootConfig Invalid = new LootConfig { Id = "invalid" };

    public string GetTitle()
    {
        return "txt_" + Id;
    }

    public bool IsValid()
    {
        return !string.IsNullOrEmpty(Id) && Id != Invalid.Id;
    }
}
