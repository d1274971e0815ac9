/// <summary>
/// Labels an expense as paying for a gear refill, identified by type.
/// </summary>
public class EventContextExpenseGearRefill : EventContextExpense
{
    public EventContextExpenseGearRefill(Gear gear, int amount, Price price)
    {
    }
}
