/// <summary>
/// Labels income as a random reward; it declares no members.
/// </summary>
public class EventContextIncomeRandomReward : EventContextIncome
{
}
