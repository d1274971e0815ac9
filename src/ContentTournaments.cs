/*
 * Shows either the current or the past tournaments list, chosen by a tab id. Create instantiates
 * the prefab and passes the starting tab, current by default, to Setup, which shows the matching
 * widget and hides the other. Start then waits one frame and toggles the matching button in the
 * toggle group, so the highlighted tab button agrees with the list on screen.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

// Tournaments content, selectable with footer
public class ContentTournaments : ContentMenu {
    
    // - Fields -

    public static string _currentTabId = "current";
    public static string _pastTabId = "past";

    [SerializeField] private WidgetTournamentsCurrent _current;
    [SerializeField] private WidgetTournamentsPast _past;

    [SerializeField] private WidgetButton _currentButton;
    [SerializeField] private WidgetButton _pastButton;

    [SerializeField] private WidgetToggleGroup _toggleGroup;

    string _selectedTabId;
    
    // - Methods -

    // Create from prefab
    public static ContentTournaments Create() {
        return Create(_currentTabId);
    }

    public static ContentTournaments Create(string startingTab) {
        GameObject go = Instantiate(Resources.Load(typeof(ContentTournaments).ToString())) as GameObject;
        return go.GetComponent<ContentTournaments>().Setup(startingTab);
    }

    // Setup
    ContentTournaments Setup(string startingTab) {
        SelectTab(startingTab);
        return this;
    }

    // Customize display
    public void SelectTab(string tabId){
        // Only the two known ids show a widget; any other id hides both.
        if(tabId != _selectedTabId){
            _selectedTabId = tabId;

            // Update selected
            if (_current != null) {
                _current.gameObject.SetActive(tabId == _currentTabId);
            }

            if (_past != null) {
                _past.gameObject.SetActive(tabId == _pastTabId);
            }
        }
    }

    private void Start() {
        if (_toggleGroup != null) {
            this.YieldAndExecute(() => {
                // Any selected id other than current, including an unknown one, highlights the
                // past button.
                _toggleGroup.Toggle(_selectedTabId == _currentTabId ? _currentButton : _pastButton);
            });
        }
    }

    // Cliks
    public void ShowLeaderboard() {
        PopupManager.Instance.Push(PopupLeaderboardTournament.Create());
    }
}
