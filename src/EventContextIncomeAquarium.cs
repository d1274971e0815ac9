public class EventContextIncomeAquarium : EventContextIncome
{
    public EventContextIncomeAquarium()
        : base(EventContextAction.aquariumFishSold)
    {
    }
}
