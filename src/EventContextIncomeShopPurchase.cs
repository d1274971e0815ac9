/// <summary>
/// A product's reward; one bought with real money counts as an in-app purchase.
/// </summary>
public class EventContextIncomeShopPurchase : EventContextIncome
{
    public EventContextIncomeShopPurchase(ProductConfig config)
        : base(EventContextAction.iap, config.IsIAP() ? EventContextCategory.inAppPurchase : EventContextCategory.inGameIncome)
    {
        Product = config;
    }

    public ProductConfig Product { get; private set; }
}
