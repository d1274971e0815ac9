public class EventContextExpenseGearRefill : EventContextExpense
{
    public EventContextExpenseGearRefill(Gear gear, int amount, Price price)
        : base(EventContextAction.gearRefill, price)
    {
        Gear = gear;
        Amount = amount;
    }

    public Gear Gear { get; private set; }

    public int Amount { get; private set; }
}
