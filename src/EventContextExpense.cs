/// <summary>
/// Loot spent by the player, with the price paid.
/// </summary>
public abstract class EventContextExpense : EventContext
{
    protected EventContextExpense(EventContextAction action, Price price)
        : base(EventContextCategory.inGameExpense, action)
    {
        Price = price;
    }

    public Price Price { get; private set; }
}
