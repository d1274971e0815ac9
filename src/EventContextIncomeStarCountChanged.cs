public class EventContextIncomeStarCountChanged : EventContextIncome
{
    public EventContextIncomeStarCountChanged(string locationId, int newStarCount)
        : base(EventContextAction.starCountChanged)
    {
        LocationId = locationId;
        StarCount = newStarCount;
    }

    public string LocationId { get; private set; }

    public int StarCount { get; private set; }
}
