/*
 * Rebuilds the mission row for the given bounty and points the timer widget at the player's bounty
 * timer.
 */
using UnityEngine;

/// <summary>
/// A location's bounty: its mission row and the time left before the bounties change.
/// </summary>
public class WidgetBounty : MonoBehaviour
{
    [SerializeField]
    private RectTransform _mission;

    [SerializeField]
    private WidgetTimer _timer;

    private WidgetMission _widget;

    public void Setup(Mission bounty)
    {
        // The previous row is destroyed first, so repeated Setup calls leave only one row.
        if (_widget != null)
        {
            Destroy(_widget.gameObject);
        }

        if (_mission != null)
        {
            _widget = WidgetMission.Create(bounty);
            _widget.transform.SetParent(_mission, false);
        }

        Timer timer = Player.Current.Bounties.GetTimer();
        if (_timer != null && timer != null)
        {
            // Passes the method rather than a value, so the widget can read the time left as it
            // counts down.
            _timer.Setup(timer.GetRemainingTime, TimeFormatStyle.Builder, 1, LocalizedText.Empty, new LocalizedText("txt_bountiesNew"));
        }
    }
}
