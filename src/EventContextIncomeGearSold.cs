public class EventContextIncomeGearSold : EventContextIncome
{
    public EventContextIncomeGearSold()
        : base(EventContextAction.gearSold)
    {
    }
}
