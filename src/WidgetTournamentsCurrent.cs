/*
 * Rebuilds the list of current tournaments each time it is enabled and whenever tournaments become
 * available or expire while enabled. Refresh destroys the old cards, fetches the current
 * tournaments, drops those without a mode, makes one card per remaining tournament and shows the
 * empty marker when none remain. GetTournaments and CreateWidget are virtual, so a subclass can
 * change which tournaments are listed and how each card is made.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The current tournaments: entered ones as active cards, those of locked locations as locked
/// cards. Rebuilt when shown and when tournaments start or end.
/// </summary>
public class WidgetTournamentsCurrent : MonoBehaviour
{
    [SerializeField]
    private RectTransform _content;

    [SerializeField]
    private GameObject _empty;

    private List<WidgetTournament> _widgets = new List<WidgetTournament>();

    private void OnEnable()
    {
        GameEvents.TournamentsAvailableEvent += OnTournamentsChanged;
        GameEvents.TournamentsExpiredEvent += OnTournamentsChanged;
        Refresh();
    }

    private void OnDisable()
    {
        GameEvents.TournamentsAvailableEvent -= OnTournamentsChanged;
        GameEvents.TournamentsExpiredEvent -= OnTournamentsChanged;
    }

    private void OnTournamentsChanged(List<Tournament> tournaments)
    {
        Refresh();
    }

    private void Refresh()
    {
        _widgets.ForEach(w => Destroy(w.gameObject));
        _widgets.Clear();

        List<Tournament> tournaments = GetTournaments();
        // Tournaments without a mode are dropped first, since CreateWidget reads the mode's
        // location id, and they don't count against the empty marker.
        tournaments.RemoveAll(t => t.Mode == null);

        if (_content != null)
        {
            foreach (Tournament t in tournaments)
            {
                WidgetTournament widget = CreateWidget(t);
                widget.transform.SetParent(_content, false);
                _widgets.Add(widget);
            }
        }

        if (_empty != null)
        {
            // The empty marker follows the filtered count, even when the content panel is missing.
            _empty.SetActive(tournaments.Count == 0);
        }
    }

    protected virtual List<Tournament> GetTournaments()
    {
        List<Tournament> tournaments = AutoSingleton<TournamentManager>.Instance.GetCurrentTournaments();
        // List.Sort reorders the returned list itself using the tournaments' own comparison.
        tournaments.Sort();
        return tournaments;
    }

    protected virtual WidgetTournament CreateWidget(Tournament t)
    {
        LocationConfig location = Databases.LocationDB.GetLocationConfig(t.Mode.LocationId);
        // A locked location wins over entry: an entered tournament at a locked location still gets
        // a locked card; at an unlocked one it gets an active card, and one not entered gets the
        // plain card.
        return !Player.Current.Progress.IsLocationUnlocked(location) ? WidgetTournament.CreateLocked(t)
            : t.IsEntered ? WidgetTournament.CreateActive(t)
            : WidgetTournament.Create(t);
    }
}
