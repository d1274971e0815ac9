/*
 * Builds a popup under the given title and puts each reward's compact view into the _rewards
 * container; with no container, the popup opens empty.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows the rewards just obtained under a title.
/// </summary>
public class PopupReward : PopupContent
{
    [SerializeField]
    private RectTransform _rewards;

    public static Popup Create(List<IReward> rewards, string title)
    {
        return Create<PopupReward>(title).Setup(rewards);
    }

    private Popup Setup(List<IReward> rewards)
    {
        if (_rewards != null)
        {
            foreach (IReward reward in rewards)
            {
                GameObject view = reward.GetCompactView();
                if (view != null)
                {
                    // False keeps the view's local layout instead of its world position, so it
                    // lays out inside the container; rewards without a view are skipped.
                    view.transform.SetParent(_rewards, false);
                }
            }
        }

        return Popup;
    }
}
