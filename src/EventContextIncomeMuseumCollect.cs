/// <summary>
/// Labels income collected from the museum; it declares no members.
/// </summary>
public class EventContextIncomeMuseumCollect : EventContextIncome
{
}
