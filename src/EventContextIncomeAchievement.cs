/// <summary>
/// Labels income as an achievement reward, told apart by its type.
/// </summary>
public class EventContextIncomeAchievement : EventContextIncome
{
    public EventContextIncomeAchievement(Achievement achievement)
    {
    }
}
