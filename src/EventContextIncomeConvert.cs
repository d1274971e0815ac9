public class EventContextIncomeConvert : EventContextIncome
{
    public EventContextIncomeConvert()
        : base(EventContextAction.lootConvert)
    {
    }
}
