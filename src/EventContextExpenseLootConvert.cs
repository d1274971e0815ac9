public class EventContextExpenseLootConvert : EventContextExpense
{
    public EventContextExpenseLootConvert(Price price)
        : base(EventContextAction.lootConvert, price)
    {
    }
}
