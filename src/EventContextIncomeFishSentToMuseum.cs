/// <summary>
/// Labels income from sending fish to the museum; declares no members.
/// </summary>
public class EventContextIncomeFishSentToMuseum : EventContextIncome
{
}
