/*
 * Ranked leaderboard for a tournament, where the tournament's mode adjusts and formats scores and
 * each row can show the reward for its position. The tournament entry is stored before the base
 * Setup runs, because that Setup builds the rows through CreateWidget, which reads it. Each row
 * likewise stores the tournament and total count before its own Setup, which calls the overridden
 * Refresh. Hunt-mode rows also update the rating from the mode-adjusted score.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(ScrollRect))]
public class WidgetLeaderboardTournament : WidgetLeaderboardRanked
{
    private TournamentEntry _entry;


    public static WidgetLeaderboard Create(TournamentEntry entry, string leaderboardId, bool biggerIsBetter)
    {
        GameObject widget = Instantiate(Resources.Load(typeof(WidgetLeaderboardTournament).ToString())) as GameObject;
        return widget.GetComponent<WidgetLeaderboardTournament>().Setup(entry, leaderboardId, biggerIsBetter);
    }

    public WidgetLeaderboard Setup(TournamentEntry entry, string leaderboardId, bool biggerIsBetter)
    {
        _entry = entry;

        // Must come after _entry is set, because this call builds rows that read it.
        Setup(leaderboardId, biggerIsBetter);

        return this;        
    }

    protected override WidgetLeaderboardEntry CreateWidget(LeaderboardRankedEntry entry, long nbEntries)
    {
        // Forwards the board's total count so rows can look up rewards.
        return WidgetLeaderboardTournamentEntry.Create(entry, _entry, _leaderboardId, nbEntries);
    }
}

public class WidgetLeaderboardTournamentEntry : WidgetLeaderboardRankedEntry
{
    [SerializeField]
    private RectTransform _reward = null;


    private TournamentEntry _tournamentEntry;
    private long _nbEntries;


    public static WidgetLeaderboardTournamentEntry Create(LeaderboardRankedEntry entry, TournamentEntry te, string leaderboardId, long nbEntries)
    {
        GameObject widget = Instantiate(Resources.Load(typeof(WidgetLeaderboardTournamentEntry).ToString())) as GameObject;
        return widget.GetComponent<WidgetLeaderboardTournamentEntry>().Setup(entry, te, leaderboardId, nbEntries);
    }

    public WidgetLeaderboardTournamentEntry Setup(LeaderboardRankedEntry entry, TournamentEntry te, string leaderboardId, long nbEntries)
    {
        _tournamentEntry = te;
        // Both fields must be set before Setup below, because it calls the Refresh override that
        // reads them.
        _nbEntries = nbEntries;

        Setup(entry, leaderboardId);

        return this;
    }


    protected override float GetAdjustedScore(float score)
    {
        return _tournamentEntry.Mode.GetAdjustedScore(score);
    }

    protected override string FormatScore(float score)
    {
        return _tournamentEntry.Mode.FormatScore(score);
    }

    protected override void Refresh(string valnevexId, string displayName, float score, int position)
    {        
        // reward
        if (_reward != null)
        {
            // The reward depends on the total entry count and the row's position; null means no
            // reward is shown.
            IReward r = _tournamentEntry.GetReward(_nbEntries, position);
            if (r != null)
            {
                GameObject view = r.GetCompactView();
                view.transform.SetParent(_reward, false);

                // add layout group to center it
                VerticalLayoutGroup layoutGroup = view.gameObject.AddComponent<VerticalLayoutGroup>();
                layoutGroup.childForceExpandWidth = false;
                layoutGroup.childAlignment = TextAnchor.MiddleCenter;
            }
        }
    
        // base method
        base.Refresh(valnevexId, displayName, score, position);


        // hunt specific
        if (_tournamentEntry.Mode is ModeHunt)
        {
            // A hunt targets a single fish, so the adjusted score is that fish's rating.
            UpdateRating(GetAdjustedScore(score));
        }
    }
}
