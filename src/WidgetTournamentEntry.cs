/*
 * Card for a single tournament entry. It reuses WidgetTournament's setup but raises OnSelected
 * with its entry instead of opening the details menu.
 */
using UnityEngine;

[System.Serializable]
public class TournamentEntrySelectedEvent : UnityEngine.Events.UnityEvent<TournamentEntry> { }

public class WidgetTournamentEntry : WidgetTournament {

    // Custom tournament
    public TournamentEntrySelectedEvent OnSelected { get; private set; }
    private TournamentEntry _entry;

    public static WidgetTournamentEntry Create(Tournament t, TournamentEntry entry)
    {
        var go = Instantiate(Resources.Load(typeof(WidgetTournamentEntry).ToString())) as GameObject;
        return go.GetComponent<WidgetTournamentEntry>().Setup(t, entry);
    }

    private WidgetTournamentEntry Setup(Tournament t, TournamentEntry entry)
    {
        // _entry is set before base.Setup because that calls the overridden GetTitle, which reads
        // it.
        _entry = entry;
        OnSelected = new TournamentEntrySelectedEvent();
        base.Setup(t);
        return this;
    }

    public override LocalizedText GetTitle()
    {
        var title = new LocalizedText();
        title.Add(_tournament.GetTitle());

        // Only custom entries append their name; no bracket or locked suffix is added here.
        if (_entry.Type == TournamentType.custom)
        {            
            title.Add(new LocalizedText("txt_tournamentCustomName", new LocalizedText(_entry.CustomName)));            
        }
        return title;
    }

    public override void ShowDetails()
    {
        if (OnSelected != null)
        {
            OnSelected.Invoke(_entry);
        }
    }
}
