public class EventContextIncomeVideoReward : EventContextIncome
{
    public EventContextIncomeVideoReward(PlacementId placementId)
        : base(EventContextAction.videoRewardClaimed)
    {
        PlacementId = placementId;
    }

    public PlacementId PlacementId { get; private set; }
}
