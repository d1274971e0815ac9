/*
 * Details panel for one custom entry. The enter button shows while the event is active and that
 * entry has not been entered, and it is disabled during the enter request, with RefreshButtons as
 * the callback handed over.
 */
using UnityEngine;
using UnityEngine.UI;

public class WidgetTournamentDetailsCustom : WidgetTournamentDetails
{
    protected override void RefreshButtons()
    {
        if (_btnEnter != null)
        {
            var display = _tournament != null && !_tournament.IsEnteredCustom(Entry.UID) && _tournament.ScheduledEvent.IsActive();
            _btnEnter.gameObject.SetActive(display);
            _btnEnter.Button.interactable = true;
        }

        base.RefreshButtons();
    }

    public override void Enter()
    {
        AutoSingleton<TournamentManager>.Instance.EnterCustomTournament(_tournament, Entry.UID, RefreshButtons);
        if (_btnEnter != null) _btnEnter.Button.interactable = false;
    }

    public override void Play() { }
}
