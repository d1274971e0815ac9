public class EventContextIncomeFishSold : EventContextIncome
{
    public EventContextIncomeFishSold()
        : base(EventContextAction.fishSold)
    {
    }
}
