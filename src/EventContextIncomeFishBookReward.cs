public class EventContextIncomeFishBookReward : EventContextIncome
{
    public EventContextIncomeFishBookReward()
        : base(EventContextAction.fishBookReward)
    {
    }
}
