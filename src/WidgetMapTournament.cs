using UnityEngine;

/// <summary>
/// The tournament running at a location, with its time left; it opens the tournament's details.
/// </summary>
public class WidgetMapTournament : MonoBehaviour
{
    [SerializeField]
    private WidgetLocalizedText _title;

    [SerializeField]
    private WidgetTimerSchedule _time;

    private Tournament _tournament;

    public void Setup(Tournament tournament)
    {
        _tournament = tournament;

        if (_title != null)
        {
            _title.SetText(tournament.GetTitle());
        }

        if (_time != null)
        {
            _time.Setup(tournament.ScheduledEvent);
        }
    }

    public void ShowDetails()
    {
        if (_tournament != null)
        {
            AutoSingleton<MenuManager>.Instance.Push(MenuContent.Create(ContentTournamentDetails.Create(_tournament)));
        }
    }
}
