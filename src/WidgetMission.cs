/*
 * Builds one mission row from the prefab: the description, the reward's compact view under the
 * reward slot, a claim button wired to Claim, and a "new" marker. Refresh sets the button and
 * marker from the mission's state; it runs at setup, whenever the widget is enabled after setup,
 * and when the completion event names this mission. Claim claims a completed mission and hides the
 * button at once.
 */
using UnityEngine;

/// <summary>
/// One mission row: its text, its reward, and a claim button once it is completed.
/// </summary>
public class WidgetMission : MonoBehaviour
{
    [SerializeField]
    private WidgetLocalizedText _description;

    [SerializeField]
    private RectTransform _reward;

    [SerializeField]
    private WidgetButton _claimButton;

    [SerializeField]
    private GameObject _new;

    public Mission Mission { get; private set; }

    public static WidgetMission Create(Mission mission)
    {
        GameObject go = Instantiate(Resources.Load(typeof(WidgetMission).ToString())) as GameObject;
        return go.GetComponent<WidgetMission>().Setup(mission);
    }

    private WidgetMission Setup(Mission mission)
    {
        Mission = mission;

        if (_description != null)
        {
            _description.SetText(mission.GetDescription());
        }

        IReward reward = mission.GetReward();
        // A mission without a reward, or a reward without a compact view, leaves the reward slot
        // empty.
        if (_reward != null && reward != null)
        {
            GameObject view = reward.GetCompactView();
            if (view != null)
            {
                view.transform.SetParent(_reward, false);
            }
        }

        if (_claimButton != null)
        {
            // Wired only here, and Setup runs once per widget through Create, so the button holds
            // one listener.
            _claimButton.OnClick.AddListener(Claim);
        }

        Refresh();
        return this;
    }

    private void OnEnable()
    {
        GameEvents.MissionCompletedEvent += OnMissionCompleted;
        // OnEnable can run during Instantiate before Setup has stored the mission, so Refresh
        // waits until a mission is set.
        if (Mission != null)
        {
            Refresh();
        }
    }

    private void OnDisable()
    {
        GameEvents.MissionCompletedEvent -= OnMissionCompleted;
    }

    private void OnMissionCompleted(Mission mission)
    {
        // Only completion events for this row's own mission refresh it.
        if (mission == Mission)
        {
            Refresh();
        }
    }

    private void Refresh()
    {
        if (_claimButton != null)
        {
            _claimButton.gameObject.SetActive(Mission.IsCompleted);
        }

        if (_new != null)
        {
            _new.SetActive(Mission.IsNew);
        }
    }

    public void Claim()
    {
        // Claiming a mission that is not completed does nothing.
        if (Mission.IsCompleted)
        {
            Mission.Claim();
            if (_claimButton != null)
            {
                // Hidden straight after the claim, without waiting for any event.
                _claimButton.gameObject.SetActive(false);
            }
        }
    }
}
