/// <summary>
/// Labels income as a shop purchase, told apart by its type.
/// </summary>
public class EventContextIncomeShopPurchase : EventContextIncome
{
    public EventContextIncomeShopPurchase(ProductConfig config)
    {
    }
}
