using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A fish-book collection: its fish, caught ones with their rating and the others locked, and
/// the claim of its next reward.
/// </summary>
public class WidgetMuseumCollection : MonoBehaviour
{
    [SerializeField]
    private RectTransform _content;

    [SerializeField]
    private WidgetRating _claimedRating;

    [SerializeField]
    private WidgetButton _claimButton;

    private MuseumCollection _collection;
    private List<WidgetFish> _fish = new List<WidgetFish>();

    public void Setup(MuseumCollection collection)
    {
        // A collection built for a new catch shows that fish in its slot.
        collection.UpdateWithNewFish();
        _collection = collection;

        _fish.ForEach(f => Destroy(f.gameObject));
        _fish.Clear();

        if (_content != null)
        {
            foreach (string fishId in collection.FishbookConfig.Fishes)
            {
                FishProfile profile = collection.GetFishProfile(fishId);
                WidgetFish fish = profile != null ? WidgetFish.Create(profile) : WidgetFish.Create(Databases.FishDB.GetFishConfig(fishId));
                fish.SetLock(profile == null);
                fish.transform.SetParent(_content, false);
                _fish.Add(fish);
            }
        }

        Refresh();
    }

    private void Awake()
    {
        if (_claimButton != null)
        {
            _claimButton.OnClick.AddListener(Claim);
        }
    }

    private void Refresh()
    {
        if (_claimedRating != null)
        {
            _claimedRating.Setup(_collection.GetCurrentBestClaimedRewardRating());
        }

        if (_claimButton != null)
        {
            _claimButton.Button.interactable = _collection.CanClaimNextReward();
        }
    }

    public void Claim()
    {
        if (_collection != null)
        {
            _collection.TryClaimNextReward();
            Refresh();
        }
    }
}
