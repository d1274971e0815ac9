/// <summary>
/// A special offer of the shop.
/// </summary>
public struct SpecialOfferConfig
{
    public string Id;

    public static SpecialOfferConfig Invalid = new SpecialOfferConfig { Id = "invalid" };

    public bool IsValid()
    {
        return !string.IsNullOrEmpty(Id) && Id != Invalid.Id;
    }
}
