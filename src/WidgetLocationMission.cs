/*
 * Shows a location's share of claimed missions as a bar, a rounded percentage and a complete
 * marker, and redraws from the stored location each time a mission is redeemed while enabled.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// How far the player is through a location's missions.
/// </summary>
public class WidgetLocationMission : MonoBehaviour
{
    [SerializeField]
    private WidgetProgressBar _progress;

    [SerializeField]
    private GameObject _complete;

    private LocationConfig _location;

    public void Setup(LocationConfig location)
    {
        _location = location;
        float progression = Player.Current.Progress.GetMissionClaimedProgression(location);

        if (_progress != null)
        {
            _progress.Fill = progression;
            // A progression of 0.456 shows "46%"; the bar fill itself is clamped to 0..1 by
            // WidgetProgressBar.
            _progress.Text = Mathf.RoundToInt(progression * 100f) + "%";
        }

        if (_complete != null)
        {
            // The marker shows at a progression of 1 or more.
            _complete.SetActive(progression >= 1f);
        }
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
        // Redraws only for a stored location for which IsValid holds.
        if (_location.IsValid())
        {
            Setup(_location);
        }
    }
}
