/*
 * Shows one fish-book entry as a museum collection. It gathers the player's profiles for the
 * entry's fish, and it can show the state from before a new catch until UpdateWithNewFish swaps
 * the new profile in. The reward ratings use the player's fish book: the lowest rating in a
 * complete collection is compared with the best rating already claimed. Claims go one rating at a
 * time through GameEvents.
 */
using System.Collections.Generic;

public class MuseumCollection
{
    private FishProfile _previousFish;
    private Dictionary<string, FishProfile> _fish;

    public MuseumCollection(FishBookConfig fishbookConfig)
        : this(fishbookConfig, null, null)
    {
        // EMPTY BY DESIGN
    }

    public MuseumCollection(FishBookConfig fishbookConfig, FishProfile newFish, FishProfile previousFish)
    {
        this.FishbookConfig = fishbookConfig;
        this.NewFish = newFish;

        this._previousFish = previousFish;
        this._fish = new Dictionary<string, FishProfile>();

        // Only fish listed in the book config are added, so the dictionary never holds fish from
        // other entries.
        foreach (var fishId in this.FishbookConfig.Fishes)
        {
            this.MaybeAddFish(fishId);
        }
    }

    public FishBookConfig FishbookConfig { get; private set; }
    public FishProfile NewFish { get; private set; }

    private void MaybeAddFish(string fishId)
    {
        // For the newly caught fish, the previous profile is used in place of the fish book's
        // current one, so the collection shows the state before the catch.
        FishProfile profile = (this.NewFish != null && this.NewFish.Config.Id == fishId) 
            ? this._previousFish 
            : Player.Current.FishBook.GetFishProfile(fishId);

        // A null profile, meaning a fish not caught yet or a new fish with no earlier catch, is
        // left out, and that keeps the collection incomplete.
        if (profile != null)
        {
            this._fish[profile.Config.Id] = profile;
        }
    }

    public void UpdateWithNewFish()
    {
        if (this.NewFish != null)
        {
            // This overwrites, or adds, the new fish's entry so the collection moves to the state
            // after the catch.
            this._fish[this.NewFish.Config.Id] = NewFish;
        }
    }

    public FishProfile GetFishProfile(string id)
    {
        FishProfile profile = null;
        this._fish.TryGetValue(id, out profile);
        return profile;
    }

    public IEnumerable<FishProfile> GetAllFishProfiles()
    {
        return this._fish.Values;
    }

    private bool IsCollectionComplete()
    {
        // The collection is complete only when every fish id in the config has a profile.
        foreach (var fishID in this.FishbookConfig.Fishes)
        {
            if (this._fish.ContainsKey(fishID) == false)
            {
                return false;
            }
        }

        return true;
    }

    public bool CanClaimNextReward()
    {
        return GetCurrentMaxRedeemableRewardRating() > GetCurrentBestClaimedRewardRating();
    }

    public void TryClaimNextReward()
    {
        if (CanClaimNextReward())
        {
            // The claim goes one rating above the best claimed, not straight to the maximum. For
            // example, with best claimed B and the lowest book rating A, the next step is claimed.
            ClaimReward(this.GetCurrentBestClaimedRewardRating() + 1);
        }
    }

    public Rating GetCurrentBestClaimedRewardRating()
    {
        return Player.Current.FishBook.GetBestClaimedRewardRating(this.FishbookConfig.Id);
    }

    private Rating GetCurrentMaxRedeemableRewardRating()
    {
        Rating bestClaimedRating = this.GetCurrentBestClaimedRewardRating();
        IEnumerable<FishProfile> fishInBook = this.GetAllFishProfiles();
        if (this.IsCollectionComplete())
        {
            // The loop starts at S and lowers the value to the lowest rating among the profiles,
            // so a complete book is worth its weakest fish.
            Rating ratingInBook = Rating.S;
            foreach (var profile in fishInBook)
            {
                if (profile.GetRating() < ratingInBook)
                {
                    ratingInBook = profile.GetRating();
                }
            }

            // This returns a rating only when it is above the claimed one; otherwise the result is
            // Rating.None, which makes CanClaimNextReward false.
            if (ratingInBook > bestClaimedRating)
            {
                return ratingInBook;
            }
        }

        return Rating.None;
    }

    private void ClaimReward(Rating rating)
    {
        Rating maxRatingClaimable = this.GetCurrentMaxRedeemableRewardRating();
        // The claim is checked again here, so a rating above the current maximum only logs a
        // warning.
        if (maxRatingClaimable >= rating)
        {
            GameEvents.OnFishBookEntryRewardClaimed(this.FishbookConfig, rating);
        }
        else
        {
            UnityEngine.Debug.LogWarning("Unable to redeem reward of rating " + rating.ToString() + " for entry : " + FishbookConfig.Id);
        }
    }
}
