/// <summary>
/// Labels income as coming from an aquarium; it declares no members.
/// </summary>
public class EventContextIncomeAquarium : EventContextIncome
{
}
