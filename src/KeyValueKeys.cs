/// <summary>
/// Keys of the KeyValue table.
/// </summary>
public static class KeyValueKeys
{
    /// <summary>
    /// The museum settings share this group; each constant is the exact key that is looked up, so
    /// changing a value changes which entry is read.
    /// </summary>
    public static class MUSEUM
    {
        public const string LAUNCH_POPUP_THRESHOLD = "museumLaunchPopupThreshold";
        public const string COINS_PER_MINUTE = "museumCoinsPerMinute";
        public const string SPECIAL_FISH_RATE_BOOST = "museumSpecialFishRateBoost";
        public const string BASE_PRICE = "museumBasePrice";
    }
}
