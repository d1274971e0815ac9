/// <summary>
/// Labels income as a fish book reward; it declares no members.
/// </summary>
public class EventContextIncomeFishBookReward : EventContextIncome
{
}
