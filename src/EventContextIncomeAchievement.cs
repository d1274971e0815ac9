public class EventContextIncomeAchievement : EventContextIncome
{
    public EventContextIncomeAchievement(Achievement achievement)
        : base(EventContextAction.achievementRedeemed)
    {
        Achievement = achievement;
    }

    public Achievement Achievement { get; private set; }
}
