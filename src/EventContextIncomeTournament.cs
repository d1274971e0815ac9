public class EventContextIncomeTournament : EventContextIncome
{
    public EventContextIncomeTournament()
        : base(EventContextAction.tournamentReward)
    {
    }
}
