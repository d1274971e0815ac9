/// <summary>
/// Labels income as a gear refill, told apart by its type.
/// </summary>
public class EventContextIncomeGearRefill : EventContextIncome
{
    public EventContextIncomeGearRefill(Gear gear, int amount)
    {
    }
}
