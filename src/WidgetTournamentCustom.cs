/*
 * Lists the custom entries of one tournament as WidgetTournamentEntry rows and switches between
 * that list and a details panel. Setup builds the list, starts the schedule timer and enters the
 * entries state. Game events then add rows for new custom entries, open details when one is
 * entered and recheck the create button when tournaments expire. The create button shows only on
 * the list, for an active event the user has not yet created an entry for.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WidgetTournamentCustom : MonoBehaviour
{
    #region Inspector
    [SerializeField] private ScrollRect _entries;
    [SerializeField] private RectTransform _entriesPanel;    

    [SerializeField] private WidgetButton _btnCreate;
    [SerializeField] private WidgetPrice _price;
    [SerializeField] private WidgetTimerSchedule _timer;

    [SerializeField] private WidgetTournamentDetailsCustom _details;
    [SerializeField] private RectTransform _empty;
    #endregion

    /// <summary>
    /// Maps each listed entry to its row, so a refresh creates rows only for entries it has not
    /// seen.
    /// </summary>
    private Dictionary<TournamentEntry, WidgetTournament> _widgets;

    private enum State { none, entries, details };

    private Tournament _tournament;

    private State _current;

    private void Awake()
    {
        // Subscribed in Awake and removed in OnDestroy, so the handlers also run while the object
        // is inactive.
        GameEvents.TournamentEntryAddedEvent += OnEntryAdded;
        GameEvents.TournamentEntryEnteredEvent += OnEntryEntered;
        GameEvents.TournamentsExpiredEvent += OnTournamentExpired;    
    }

    private void OnDestroy()
    {
        GameEvents.TournamentEntryAddedEvent -= OnEntryAdded;
        GameEvents.TournamentEntryEnteredEvent -= OnEntryEntered;
        GameEvents.TournamentsExpiredEvent -= OnTournamentExpired;
    }

    public WidgetTournamentCustom Setup(Tournament tournament)
    {
        _widgets = new Dictionary<TournamentEntry, WidgetTournament>();
        _tournament = tournament;

        // Reset so that the SetState call below is never skipped as unchanged, which would leave
        // the panels and button in their old state.
        _current = State.none;

        if (_entries != null) Refresh();        
        if (_timer != null) _timer.Setup(tournament.ScheduledEvent);

        SetState(State.entries);        

        return this;
    }

    private void OnEntryAdded(TournamentEntry entry)
    {
        if (entry.Type == TournamentType.custom)
        {
            Refresh();
        }
    }

    private void OnEntryEntered(TournamentEntry entry)
    {
        if (entry.Type == TournamentType.custom)
        {
            ShowDetails(entry);
        }
    }

    private void OnTournamentExpired(List<Tournament> expiredTournaments)
    {
        if (_tournament != null)
        {
            RefreshButton();
        }
    }

    private void ShowDetails(TournamentEntry entry)
    {
        if (_details != null)
        {
            _details.Setup(_tournament, entry);
        }        
        SetState(State.details);
    }

    private void Refresh()
    {        
        RefreshList(_entries, _tournament.GetCustomEntries());
    }

    private void RefreshList(ScrollRect scrollRect, IEnumerable<TournamentEntry> entries)
    {
        var count = 0;
        if (scrollRect != null && scrollRect.content != null)
        {
            // Existing rows are moved to the end in list order, so the children end up in
            // enumeration order. With rows A, B and entries C, A, B, C is created at the end, then
            // A and B move behind it, giving C, A, B.
            foreach (var e in entries)
            {
                if (!_widgets.ContainsKey(e))
                {
                    var widget = WidgetTournamentEntry.Create(_tournament, e);
                    widget.OnSelected.AddListener(ShowDetails);
                    widget.transform.SetParent(scrollRect.content, false);
                    _widgets.Add(e, widget);
                }
                else
                {
                    _widgets[e].transform.SetAsLastSibling();
                }
                count++;
            }
        }

        // count stays zero when there is no scroll content, so the empty placeholder also shows
        // then.
        if (_empty != null) _empty.gameObject.SetActive(count == 0);
    }

    private void RefreshButton()
    {
        if (_btnCreate != null)
        {
            var display = _current == State.entries && !_tournament.HasUserCreatedTournament() && _tournament.ScheduledEvent.IsActive();            
            _btnCreate.gameObject.SetActive(display);
            // Re-enables the button that Create disabled.
            _btnCreate.Button.interactable = true;
        }

        if (_price != null) _price.Setup(_tournament.Config.GetPrice());
    }

    private void SetState(State state)
    {
        if (_current != state)
        {
            _current = state;

            if (_entriesPanel != null) _entriesPanel.gameObject.SetActive(_current == State.entries);
            if (_details != null) _details.gameObject.SetActive(_current == State.details);

            RefreshButton();
        }
    }

    public void Back()
    {
        SetState(State.entries);
    }

    public void Create()
    {
        // RefreshButton is the callback handed to the manager; until it runs, the button stays
        // non-interactable.
        AutoSingleton<TournamentManager>.Instance.CreateCustomTournament(_tournament, RefreshButton);

        if (_btnCreate != null)
        {
            _btnCreate.Button.interactable = false;
        }            
    }
}
