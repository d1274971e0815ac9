/*
 * Ranked leaderboard whose rows show the raw score as a whole number after a fish sprite. The list
 * overrides only CreateWidget, and the entry overrides only the two score hooks.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(ScrollRect))]
public class WidgetLeaderboardRating : WidgetLeaderboardRanked
{
    /// <summary>
    /// Hides the base Create so the rating prefab is loaded.
    /// </summary>
    public static new WidgetLeaderboard Create(string leaderboardId, bool biggerIsBetter)
    {
        GameObject widget = Instantiate(Resources.Load(typeof(WidgetLeaderboardRating).ToString())) as GameObject;
        return widget.GetComponent<WidgetLeaderboardRating>().Setup(leaderboardId, biggerIsBetter);
    }

    protected override WidgetLeaderboardEntry CreateWidget(LeaderboardRankedEntry entry, long nbEntries)
    {
        return WidgetLeaderboardRatingEntry.Create(entry, _leaderboardId);
    }
}

public class WidgetLeaderboardRatingEntry : WidgetLeaderboardRankedEntry
{
    public static new WidgetLeaderboardRankedEntry Create(LeaderboardRankedEntry entry, string leaderboardId)
    {
        GameObject widget = Instantiate(Resources.Load(typeof(WidgetLeaderboardRatingEntry).ToString())) as GameObject;
        return widget.GetComponent<WidgetLeaderboardRatingEntry>().Setup(entry, leaderboardId);
    }

    protected override float GetAdjustedScore (float score)
    {
        // The raw score is kept, so the fish scaling in the base class is not applied.
        return score;
    }

    protected override string FormatScore(float score)
    {
        // The score is floored, e.g. 42.7 shows the fish sprite and "42".
        return InlineSpriteHelper.GetTMProSprite(FoodType.fish.ToString()) + Mathf.FloorToInt(score);
    }
}
