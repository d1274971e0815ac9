/*
 * Ranked leaderboard of tournament medals: rows show the raw score, floored, after the medal
 * sprite. Only the row type and the two score hooks differ from the ranked base.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(ScrollRect))]
public class WidgetLeaderboardTournamentMedals : WidgetLeaderboardRanked
{
    public static new WidgetLeaderboard Create(string leaderboardId, bool biggerIsBetter)
    {
        GameObject widget = Instantiate(Resources.Load(typeof(WidgetLeaderboardTournamentMedals).ToString())) as GameObject;
        return widget.GetComponent<WidgetLeaderboardTournamentMedals>().Setup(leaderboardId, biggerIsBetter);
    }

    protected override WidgetLeaderboardEntry CreateWidget(LeaderboardRankedEntry entry, long nbEntries)
    {
        // Each row is the medals entry type, using this board's id.
        return WidgetLeaderboardTournamentMedalsEntry.Create(entry, _leaderboardId);
    }
}

public class WidgetLeaderboardTournamentMedalsEntry : WidgetLeaderboardRankedEntry
{
    public static new WidgetLeaderboardRankedEntry Create(LeaderboardRankedEntry entry, string leaderboardId)
    {
        GameObject widget = Instantiate(Resources.Load(typeof(WidgetLeaderboardTournamentMedalsEntry).ToString())) as GameObject;
        return widget.GetComponent<WidgetLeaderboardTournamentMedalsEntry>().Setup(entry, leaderboardId);
    }

    protected override float GetAdjustedScore(float score)
    {
        // The raw count is kept, so the fish scaling in the base class is not applied.
        return score;
    }

    protected override string FormatScore(float score)
    {
        return InlineSpriteHelper.GetTMProSprite(LootDatabase.LOOT_TOURNAMENT_MEDAL_ID) + Mathf.FloorToInt(score);
    }
}
