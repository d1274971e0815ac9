using System.Collections;

/// <summary>
/// A cost in one loot id, e.g. 50 lootCoin.
/// </summary>
public class Price
{
    public Price(string lootId, int amount)
    {
        LootId = lootId;
        Amount = amount;
    }

    public string LootId { get; private set; }

    public int Amount { get; private set; }

    /// <summary>
    /// A table without values gives a free price.
    /// </summary>
    public static Price FromJsonData(Hashtable data)
    {
        return new Price(JsonUtil.ExtractString(data, "LootId", string.Empty), JsonUtil.ExtractInt(data, "Amount", 0));
    }

    public Hashtable ToJsonData()
    {
        Hashtable data = new Hashtable();
        data["LootId"] = LootId;
        data["Amount"] = Amount;
        return data;
    }

    /// <summary>
    /// By loot id, then by amount; a null price comes first.
    /// </summary>
    public int CompareTo(Price other)
    {
        if (other == null)
        {
            return 1;
        }
        int result = string.CompareOrdinal(LootId, other.LootId);
        return result != 0 ? result : Amount.CompareTo(other.Amount);
    }
}
