public class EventContextIncomeFishSentToMuseum : EventContextIncome
{
    public EventContextIncomeFishSentToMuseum()
        : base(EventContextAction.fishSentToMuseum)
    {
    }
}
