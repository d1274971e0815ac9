public class EventContextIncomeMuseumCollect : EventContextIncome
{
    public EventContextIncomeMuseumCollect()
        : base(EventContextAction.museumCollect)
    {
    }
}
