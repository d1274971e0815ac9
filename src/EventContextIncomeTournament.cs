/// <summary>
/// Labels income as a tournament reward; it declares no members.
/// </summary>
public class EventContextIncomeTournament : EventContextIncome
{
}
