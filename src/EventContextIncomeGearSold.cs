/// <summary>
/// Labels income from selling gear; it declares no members at all.
/// </summary>
public class EventContextIncomeGearSold : EventContextIncome
{
}
