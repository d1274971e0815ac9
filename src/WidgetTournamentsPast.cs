using System.Collections.Generic;

/// <summary>
/// The ended tournaments, whose cards lead to their results and rewards.
/// </summary>
public class WidgetTournamentsPast : WidgetTournamentsCurrent
{
    protected override List<Tournament> GetTournaments()
    {
        return AutoSingleton<TournamentManager>.Instance.GetPastTournaments();
    }

    protected override WidgetTournament CreateWidget(Tournament t)
    {
        return WidgetTournament.Create(t);
    }
}
