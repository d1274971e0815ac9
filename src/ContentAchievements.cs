/*
 * Shows how many achievements are completed out of the total, with a badge for those waiting to be
 * claimed, and redraws whenever an achievement is claimed. It subscribes on enable and
 * unsubscribes on disable, so a hidden menu stops reacting and the static event doesn't keep it
 * referenced.
 */
using UnityEngine;
using TMPro;

/// <summary>
/// The player's achievements: how many are completed, and how many wait to be claimed.
/// </summary>
public class ContentAchievements : ContentMenu
{
    [SerializeField]
    private TextMeshProUGUI _completed;

    [SerializeField]
    private WidgetLocalizedText _claimable;

    public static ContentAchievements Create()
    {
        // Loads the prefab named after the type from Resources; if that asset isn't a GameObject,
        // instance is null and GetComponent throws.
        GameObject instance = Instantiate(Resources.Load(typeof(ContentAchievements).ToString())) as GameObject;
        return instance.GetComponent<ContentAchievements>();
    }

    private void OnEnable()
    {
        GameEvents.AchievementClaimedEvent += OnAchievementClaimed;
        // Redrawn on every enable, because claims made while disabled were not heard.
        Refresh();
    }

    private void OnDisable()
    {
        GameEvents.AchievementClaimedEvent -= OnAchievementClaimed;
    }

    private void OnAchievementClaimed(Achievement achievement)
    {
        Refresh();
    }

    // The claim button: claims every achievement waiting to be claimed.
    public void Claim()
    {
        Player.Current.Achievements.GetClaimableAchievements().ForEach(a => a.Claim());
    }

    private void Refresh()
    {
        if (_completed != null)
        {
            // For example "3/10" when three of ten are completed.
            _completed.text = Player.Current.Achievements.GetCompletedAchievementCount() + "/" + Player.Current.Achievements.GetTotalAchievementCount();
        }

        if (_claimable != null)
        {
            int claimable = Player.Current.Achievements.GetClaimableAchievementCount();
            // The badge hides at zero, but its text is still set.
            _claimable.gameObject.SetActive(claimable > 0);
            _claimable.SetTextId("txt_achievementsClaimable", claimable);
        }
    }
}
