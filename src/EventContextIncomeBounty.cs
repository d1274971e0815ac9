/// <summary>
/// Labels income as a bounty reward; it declares no members.
/// </summary>
public class EventContextIncomeBounty : EventContextIncome
{
}
