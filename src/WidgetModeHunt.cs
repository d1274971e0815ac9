/*
 * Builds the hunt-mode panel from the prefab: a fish widget for the hunted fish, the mode's
 * description, and the formatted score, which is read again each time the panel is enabled after
 * setup.
 */
using UnityEngine;
using TMPro;

/// <summary>
/// The hunt mode's info: the fish to hunt, the goal, and the score so far.
/// </summary>
public class WidgetModeHunt : MonoBehaviour
{
    [SerializeField]
    private RectTransform _fish;

    [SerializeField]
    private WidgetLocalizedText _description;

    [SerializeField]
    private TextMeshProUGUI _score;

    private ModeHunt _mode;

    public static WidgetModeHunt Create(ModeHunt mode)
    {
        GameObject go = Instantiate(Resources.Load(typeof(WidgetModeHunt).ToString())) as GameObject;
        return go.GetComponent<WidgetModeHunt>().Setup(mode);
    }

    private WidgetModeHunt Setup(ModeHunt mode)
    {
        _mode = mode;

        if (_fish != null)
        {
            // The fish widget is created here and parented to the fish slot keeping its local
            // layout.
            WidgetFish.Create(mode.FishHunted).transform.SetParent(_fish, false);
        }

        if (_description != null)
        {
            _description.SetText(mode.GetDescription());
        }

        RefreshScore();
        return this;
    }

    private void OnEnable()
    {
        // Enabling during Instantiate happens before Setup stores the mode, so the score is
        // refreshed only once a mode is set.
        if (_mode != null)
        {
            RefreshScore();
        }
    }

    private void RefreshScore()
    {
        if (_score != null)
        {
            // The score text comes already formatted from the mode.
            _score.text = _mode.GetFormattedScore();
        }
    }
}
