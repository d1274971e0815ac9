/// <summary>
/// Labels income as a video reward, told apart by its type.
/// </summary>
public class EventContextIncomeVideoReward : EventContextIncome
{
    public EventContextIncomeVideoReward(PlacementId placementId)
    {
    }
}
