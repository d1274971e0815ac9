using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The ended tournaments, whose cards lead to their results and rewards.
/// </summary>
public class WidgetTournamentsPast : MonoBehaviour
{
    [SerializeField]
    private RectTransform _content;

    [SerializeField]
    private GameObject _empty;

    private List<WidgetTournament> _widgets = new List<WidgetTournament>();

    private void OnEnable()
    {
        GameEvents.TournamentsExpiredEvent += OnTournamentsExpired;
        Refresh();
    }

    private void OnDisable()
    {
        GameEvents.TournamentsExpiredEvent -= OnTournamentsExpired;
    }

    private void OnTournamentsExpired(List<Tournament> tournaments)
    {
        Refresh();
    }

    private void Refresh()
    {
        _widgets.ForEach(w => Destroy(w.gameObject));
        _widgets.Clear();

        List<Tournament> tournaments = AutoSingleton<TournamentManager>.Instance.GetPastTournaments();
        tournaments.RemoveAll(t => t.Mode == null);

        if (_content != null)
        {
            foreach (Tournament t in tournaments)
            {
                WidgetTournament widget = WidgetTournament.Create(t);
                widget.transform.SetParent(_content, false);
                _widgets.Add(widget);
            }
        }

        if (_empty != null)
        {
            _empty.SetActive(tournaments.Count == 0);
        }
    }
}
