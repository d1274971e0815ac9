using UnityEngine;

/// <summary>
/// A shop product: a reward bought either with loot (Price) or with real money (IAPId).
/// </summary>
public struct ProductConfig
{
    public string Id;
    public string ShopId;
    public string RewardId;
    public Price Price;
    public string IAPId;
    public bool IsConsumable;
    public string Visual;

    public static ProductConfig Invalid = new ProductConfig { Id = "invalid" };

    public LocalizedText GetTitle()
    {
        return new LocalizedText("txt_" + Id);
    }

    /// <summary>
    /// A new instance of the image named by the Visual column, or the placeholder image.
    /// </summary>
    public GameObject GetVisual()
    {
        return ImageHelper.CreateImage(Visual);
    }

    public bool IsIAP()
    {
        return !string.IsNullOrEmpty(IAPId);
    }

    /// <summary>
    /// Whether the player can use the product's reward now.
    /// </summary>
    public bool CanUse()
    {
        return Databases.RewardDB.GetRewardConfig(RewardId).CanUse();
    }

    public bool IsFree()
    {
        return !IsIAP() && (Price == null || Price.Amount <= 0);
    }

    public bool IsValid()
    {
        return !string.IsNullOrEmpty(Id) && Id != Invalid.Id;
    }
}
