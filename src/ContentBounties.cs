/*
 * Lists the current bounties as mission rows, with an empty-state object and a countdown to new
 * ones. Every Refresh destroys all rows and builds them again from Player.Current.Bounties; it
 * runs on enable, when bounties are generated and when a mission is redeemed, and ignores the
 * event arguments. Each of the three parts is skipped when its field is unset.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The current bounties, one mission row each, and the time left until new ones.
/// </summary>
public class ContentBounties : ContentMenu
{
    [SerializeField]
    private RectTransform _content;

    [SerializeField]
    private GameObject _empty;

    [SerializeField]
    private WidgetTimer _timer;

    private List<WidgetMission> _widgets = new List<WidgetMission>();

    public static ContentBounties Create()
    {
        GameObject instance = Instantiate(Resources.Load(typeof(ContentBounties).ToString())) as GameObject;
        return instance.GetComponent<ContentBounties>();
    }

    private void OnEnable()
    {
        GameEvents.BountiesGeneratedEvent += OnBountiesGenerated;
        GameEvents.MissionRedeemedEvent += OnMissionRedeemed;
        Refresh();
    }

    private void OnDisable()
    {
        GameEvents.BountiesGeneratedEvent -= OnBountiesGenerated;
        GameEvents.MissionRedeemedEvent -= OnMissionRedeemed;
    }

    private void OnBountiesGenerated(List<Mission> bounties)
    {
        Refresh();
    }

    private void OnMissionRedeemed(Mission mission, List<IReward> rewards)
    {
        Refresh();
    }

    private void Refresh()
    {
        // Unity's Destroy takes effect at the end of the frame, so old rows may still exist while
        // the new ones are added.
        _widgets.ForEach(w => Destroy(w.gameObject));
        _widgets.Clear();

        if (_content != null)
        {
            foreach (Mission bounty in Player.Current.Bounties.GetCurrentBounties())
            {
                WidgetMission widget = WidgetMission.Create(bounty);
                // Passing false keeps the row's local layout instead of its world position.
                widget.transform.SetParent(_content, false);
                _widgets.Add(widget);
            }
        }

        if (_empty != null)
        {
            _empty.SetActive(Player.Current.Bounties.GetCurrentBountiesCount() == 0);
        }

        if (_timer != null)
        {
            Timer timer = Player.Current.Bounties.GetTimer();
            _timer.gameObject.SetActive(timer != null);
            if (timer != null)
            {
                // Passes the GetRemainingTime method itself rather than a value taken now.
                _timer.Setup(timer.GetRemainingTime, TimeFormatStyle.Builder, 1, LocalizedText.Empty, new LocalizedText("txt_bountiesNew"));
            }
        }
    }
}
