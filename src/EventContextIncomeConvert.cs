/// <summary>
/// Labels income as coming from a conversion; it declares no members.
/// </summary>
public class EventContextIncomeConvert : EventContextIncome
{
}
