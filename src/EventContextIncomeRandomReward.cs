public class EventContextIncomeRandomReward : EventContextIncome
{
    public EventContextIncomeRandomReward()
        : base(EventContextAction.randomReward)
    {
    }
}
