/// <summary>
/// Labels income from a change in a location's star count.
/// </summary>
public class EventContextIncomeStarCountChanged : EventContextIncome
{
    public EventContextIncomeStarCountChanged(string locationId, int newStarCount)
    {
    }
}
