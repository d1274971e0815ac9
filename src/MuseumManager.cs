/*
 * Keeps a scene-surviving singleton that watches museum and fish-book events. It opens the museum
 * claim popup when stored loot is high enough on the main menu or after the app resumes, and it
 * raises a claimable-reward event when the fish book's available reward count rises. Shared flags
 * limit the popup to one check per start or resume and to one open popup at a time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MuseumManager : AutoSingleton<MuseumManager>
{
    private bool _canShowClaimPopup;
    private bool _claimPopupShown;
    private int _museumClaimableRewardsCount;
    /// <summary>
    /// This is the loot needed per museum before the popup appears; the default is 50.
    /// </summary>
    private int _popupAmountThreshold = Databases.KeyValueDB.Get<int>(KeyValueKeys.MUSEUM.LAUNCH_POPUP_THRESHOLD, 50);

    protected override void OnStart()
    {
        DontDestroyOnLoad(this.gameObject);

        this._canShowClaimPopup = true;
        // This caches the starting count so OnFishbookUpdate only reacts when the count increases.
        this._museumClaimableRewardsCount = Player.Current.FishBook.GetAvailableRewardCount();

        base.OnStart();
    }

    private void OnEnable()
    {
        this.RegisterEvents();
        // The profile-loaded subscription is kept apart from RegisterEvents, so OnProfileLoaded
        // can re-subscribe the game events without touching it.
        BackendEvents.CloudProfileLoadedEvent += this.OnProfileLoaded;
    }

    private void OnDisable()
    {
        this.UnregisterEvents();
        BackendEvents.CloudProfileLoadedEvent -= this.OnProfileLoaded;
    }

    private void RegisterEvents()
    {
        GameEvents.MainMenuShownEvent += OnMainMenuShown;
        GameEvents.FishBookFishUpdatedEvent += this.OnFishbookUpdate;
        GameEvents.FishBookEntryRewardRedeemedEvent += this.OnFishbookRewardRedeemed;
    }

    private void UnregisterEvents()
    {
        GameEvents.MainMenuShownEvent -= OnMainMenuShown;
        GameEvents.FishBookFishUpdatedEvent -= this.OnFishbookUpdate;
        GameEvents.FishBookEntryRewardRedeemedEvent -= this.OnFishbookRewardRedeemed;
    }

    private void OnProfileLoaded(bool isNew)
    {
        // We do the double register/unregister to avoid being registered when the profile is overridden
        this.UnregisterEvents();
        this.RegisterEvents();
    }

    private void OnMainMenuShown()
    {
        MaybeShowClaimPopup();
    }

    private void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            // Pausing re-arms the popup check so that the next resume can show it again.
            this._canShowClaimPopup = true;
        }
        else
        {
            this.WaitAndMaybeShow();
        }
    }

    private void WaitAndMaybeShow()
    {
        this.StartCoroutine(this.WaitAndMaybeShowCR());
    }

    private IEnumerator WaitAndMaybeShowCR()
    {
        // After a short wait, the popup is attempted only when a menu container or game manager
        // exists.
        yield return new WaitForSeconds(0.1f);
        if (MenuContainer.IsCreated() || GameManager.IsCreated())
        {
            MaybeShowClaimPopup();
        }
    }

    private void MaybeShowClaimPopup()
    {
        // For example, with two museums and the default threshold of 50, the popup needs at least
        // 100 loot.
        if (!this._claimPopupShown && this._canShowClaimPopup &&
            Player.Current.Museums.GetMuseumCount() > 0 &&
            Player.Current.Museums.GetCurrentLoot().Amount >= Player.Current.Museums.GetMuseumCount() * this._popupAmountThreshold)
        {
            this._claimPopupShown = true;

            Popup claimPopup = PopupMuseumClaim.Create();
            // The shown flag is cleared only when the popup is dismissed, so another popup cannot
            // be pushed while one is open.
            claimPopup.OnDismiss.AddListener(() => { this._claimPopupShown = false; });

            PopupManager.Instance.Push(claimPopup, PopupPriority.normal);
        }

        // This is cleared even when no popup was shown, so each start or resume checks only once
        // until the next pause.
        this._canShowClaimPopup = false;
    }

    private void OnFishbookUpdate(FishProfile newProfile, FishProfile oldProfile)
    {
        int availableClaimCount = Player.Current.FishBook.GetAvailableRewardCount();
        // The event fires only when the count goes above the cached value; for example, a cache of
        // 2 and a new count of 3 raise it, and the cache becomes 3.
        if (availableClaimCount > this._museumClaimableRewardsCount)
        {
            this._museumClaimableRewardsCount = availableClaimCount;
            // The event is raised for the book entry that contains the fish just updated, and only
            // when that entry is valid.
            FishBookConfig entry = Databases.FishBookDB.GetFishBookConfigForFish(newProfile.Config);
            if (entry.IsValid())
            {
                GameEvents.OnFishBookEntryRewardClaimable(entry);
            }
        }
    }

    private void OnFishbookRewardRedeemed(FishBookConfig config, Rating rating, List<IReward> rewards)
    {
        // The cached count is reset after a redeem so that the next rise in the count is detected.
        this._museumClaimableRewardsCount = Player.Current.FishBook.GetAvailableRewardCount();
    } 
}
