public class EventContextExpenseTournamentEntry : EventContextExpense
{
    public EventContextExpenseTournamentEntry(TournamentConfig config)
        : base(EventContextAction.tournamentEntryFee, config.GetPrice())
    {
        Config = config;
    }

    public TournamentConfig Config { get; private set; }
}
