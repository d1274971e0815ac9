/// <summary>
/// Labels an expense as paying to convert loot, identified by type.
/// </summary>
public class EventContextExpenseLootConvert : EventContextExpense
{
    public EventContextExpenseLootConvert(Price price)
    {
    }
}
