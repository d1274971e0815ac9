/// <summary>
/// Labels an expense as entering a tournament, identified by type alone.
/// </summary>
public class EventContextExpenseTournamentEntry : EventContextExpense
{
    public EventContextExpenseTournamentEntry(TournamentConfig config)
    {
    }
}
