/*
 * Builds one tournament card from a Resources prefab and fills it from a Tournament. The three
 * Create methods differ only in the prefab they load, and all go through Setup. Setup resolves the
 * location config, writes title, description and schedule timer, moves the tournament's icon under
 * the icon slot and hands the tournament to the badge. When the same object also carries a ranked
 * details panel, Setup fills it and opens the leaderboards tab for entered tournaments or the
 * rewards tab otherwise. GetTitle and ShowDetails are virtual so that entry rows can change the
 * title and the click action.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class WidgetTournament : MonoBehaviour
{    
    #region Inspector        
    [SerializeField] private RectTransform _icon;
    [SerializeField] private WidgetLocalizedText _title;
    [SerializeField] private WidgetLocalizedText _description;
    [SerializeField] private WidgetTimerSchedule _time;
    [SerializeField] private WidgetTournamentBadge _badge;
    #endregion

    protected Tournament _tournament;
    private LocationConfig _lc;

    public static WidgetTournament Create(Tournament t)
    {
        var go = Instantiate(Resources.Load(typeof(WidgetTournament).ToString())) as GameObject;
        return go.GetComponent<WidgetTournament>().Setup(t);
    }

    public static WidgetTournament CreateActive(Tournament t)
    {
        var go = Instantiate(Resources.Load("WidgetActiveTournament")) as GameObject;
        return go.GetComponent<WidgetTournament>().Setup(t);
    }

    public static WidgetTournament CreateLocked(Tournament t)
    {
        var go = Instantiate(Resources.Load("WidgetLockedTournament")) as GameObject;
        return go.GetComponent<WidgetTournament>().Setup(t);
    }

    public WidgetTournament Setup(Tournament t)
    {
        _tournament = t;

        // This must come before the title is set, since GetTitle reads _lc for the unlock check
        // and the locked label.
        _lc = Databases.LocationDB.GetLocationConfig(_tournament.Mode.LocationId);
                
        // Setup visual elements
        if (_title != null) _title.SetText(GetTitle()); 
        if (_description != null) _description.SetText(t.GetDescription()); 
        if (_time != null) _time.Setup(t.ScheduledEvent);

        if (_icon != null)
        {
            var icon = t.GetIcon();
            if (icon != null)
            {
                // Passing false keeps the icon's local position, rotation and scale, so it lays
                // out inside the slot instead of keeping its world placement.
                icon.transform.SetParent(_icon.transform, false);
            }
        }

        if (_badge != null) _badge.Setup(_tournament);

        // Customize details
        var details = GetComponent<WidgetTournamentDetailsRanked>();
        if (details != null)
        {            
            var rankedEntry = _tournament.GetRankedEntry();
            details.Setup(_tournament, rankedEntry);

            var tabId = _tournament.IsEntered ? "leaderboards" : "rewards";
            details.SelectTab(tabId);            
        }        

        return this;
    }

    public virtual LocalizedText GetTitle()
    {
        var title = _tournament.GetTitle();
        title.Add(" ");

        // An unlocked location gets the bracket title in parentheses, but only when a bracket id
        // is set and its config is valid. A locked one gets the locked label with the world sprite
        // and location name instead.
        if (Player.Current.Progress.IsLocationUnlocked(_lc))            
        {
            if (!string.IsNullOrEmpty(_tournament.Config.BracketId))
            {
                var bracketConfig = Databases.TournamentBracketsDB.GetTournamentBracketConfig(_tournament.Config.BracketId);
                if (bracketConfig.IsValid())
                {                    
                    title.Add(new LocalizedText("({0})", new LocalizedText(bracketConfig.GetTitleId()))); 
                }
            }
        }
        else
        {           
            title.Add(new LocalizedText("txt_tournamentLocked", InlineSpriteHelper.GetTMProSprite(_lc.WorldId), new LocalizedText(_lc.GetName())));                        
        }
        return title;
    }

    public virtual void ShowDetails()
    {
        AutoSingleton<MenuManager>.Instance.Push(MenuContent.Create(ContentTournamentDetails.Create(_tournament)));
    }
}
