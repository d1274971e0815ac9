/// <summary>
/// Labels income from selling a fish; it declares no members.
/// </summary>
public class EventContextIncomeFishSold : EventContextIncome
{
}
