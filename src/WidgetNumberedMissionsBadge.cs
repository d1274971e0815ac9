/*
 * Counts a location's missions whose IsCompleted holds, writes the count, and hides the whole
 * badge when the count is zero. It recounts from the stored location whenever a mission is
 * redeemed while enabled.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

/// <summary>
/// The number of a location's completed missions waiting to be claimed; hidden when none.
/// </summary>
public class WidgetNumberedMissionsBadge : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI _count;

    private LocationConfig _location;

    public void Setup(LocationConfig location)
    {
        _location = location;
        int count = 0;
        foreach (Mission mission in Player.Current.Progress.GetMissions(location))
        {
            if (mission.IsCompleted)
            {
                count++;
            }
        }

        if (_count != null)
        {
            _count.text = count.ToString();
        }
        // Deactivating the badge runs OnDisable, which unsubscribes from redemptions, so while the
        // count is zero only a call to Setup from elsewhere shows it again.
        gameObject.SetActive(count > 0);
    }

    private void OnEnable()
    {
        GameEvents.MissionRedeemedEvent += OnMissionRedeemed;
    }

    private void OnDisable()
    {
        GameEvents.MissionRedeemedEvent -= OnMissionRedeemed;
    }

    private void OnMissionRedeemed(Mission mission, List<IReward> rewards)
    {
        // Recounts only for a stored location for which IsValid holds.
        if (_location.IsValid())
        {
            Setup(_location);
        }
    }
}
