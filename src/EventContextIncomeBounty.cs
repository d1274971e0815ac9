public class EventContextIncomeBounty : EventContextIncome
{
    public EventContextIncomeBounty()
        : base(EventContextAction.bountyRedeemed)
    {
    }
}
