using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A popup with its own prefab that lists rewards; subclasses fill the rest of the prefab.
/// </summary>
public class PopupRewardCustom : Popup
{
    [SerializeField]
    private RectTransform _rewards;

    protected Popup Setup(List<IReward> rewards)
    {
        if (_rewards != null)
        {
            foreach (IReward reward in rewards)
            {
                GameObject view = reward.GetCompactView();
                if (view != null)
                {
                    view.transform.SetParent(_rewards, false);
                }
            }
        }

        return this;
    }
}
