public class EventContextIncomeGearRefill : EventContextIncome
{
    public EventContextIncomeGearRefill(Gear gear, int amount)
        : base(EventContextAction.gearRefill)
    {
        Gear = gear;
        Amount = amount;
    }

    public Gear Gear { get; private set; }

    public int Amount { get; private set; }
}
