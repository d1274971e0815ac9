/*
 * A singleton kept across scenes that turns game and backend events into redeemed rewards.
 * OnEnable subscribes each handler and OnDisable removes the same set. Each handler builds or
 * receives a reward and calls Redeem, which returns the concrete rewards granted. It may then
 * raise a follow-up event and queue a popup. Popups go through ShowPopupRewards, which filters out
 * loot boxes and queues the push with YieldAndExecute instead of pushing at once.
 */
using UnityEngine;
using System.Collections.Generic;
using AssemblyCSharp;

public class RewardManager : AutoSingleton<RewardManager>
{
  protected override void OnAwake()
  {
    // Without this the manager would be destroyed on a scene load and stop receiving these events.
    DontDestroyOnLoad(gameObject);
    base.OnAwake();
  }

  private void OnEnable()
  {
    // Each += here has a matching -= in OnDisable. An unmatched one would keep calling a disabled
    // manager, or fire twice after it is re-enabled.
    BackendEvents.MessageRewardClaimedEvent += OnBackendRewardClaimed;
    BackendEvents.TapjoyMessageRewardClaimedEvent += OnTapjoyMessageRewardClaimed;
    GameEvents.FishAddedToAquariumEvent += OnFishAddedToAquarium;
    GameEvents.FishBookEntryRewardClaimedEvent += OnFishBookRewardClaimed;
    GameEvents.FishSoldEvent += OnFishSold;
    GameEvents.AquariumFishSoldEvent += OnAquariumFishSold;
    GameEvents.FishSentToMuseumEvent += OnFishSentToMuseum;
    GameEvents.RandomRewardClaimedEvent += OnRandomRewardClaimed;
    GameEvents.GearRefillEvent += OnGearRefill;
    GameEvents.ProductPurchaseEvent += OnProductPurchase;
    GameEvents.GearSoldEvent += OnGearSold;
    GameEvents.MissionClaimedEvent += OnMissionClaimed;
    GameEvents.AchievementClaimedEvent += OnAchievementClaimed;
    GameEvents.TournamentClaimedEvent += OnTournamentClaimed;
    GameEvents.MuseumCollectedEvent += OnMuseumCollected;
    GameEvents.StarCountChangedEvent += OnStarCountChanged;
    GameEvents.VideoRewardClaimedEvent += OnVideoRewardClaimed;
    GameEvents.InviteRewardRedeemedEvent += OnInviteRewardRedeemed;
    GameEvents.PowerupReceivedEvent += OnPowerupReceived;
    GameEvents.InventoryChangedEvent += OnInventoryChanged;
  }

  private void OnDisable()
  {
    BackendEvents.MessageRewardClaimedEvent -= OnBackendRewardClaimed;
    BackendEvents.TapjoyMessageRewardClaimedEvent -= OnTapjoyMessageRewardClaimed;
    GameEvents.FishAddedToAquariumEvent -= OnFishAddedToAquarium;
    GameEvents.FishBookEntryRewardClaimedEvent -= OnFishBookRewardClaimed;
    GameEvents.FishSoldEvent -= OnFishSold;
    GameEvents.AquariumFishSoldEvent -= OnAquariumFishSold;
    GameEvents.FishSentToMuseumEvent -= OnFishSentToMuseum;
    GameEvents.RandomRewardClaimedEvent -= OnRandomRewardClaimed;
    GameEvents.GearRefillEvent -= OnGearRefill;
    GameEvents.ProductPurchaseEvent -= OnProductPurchase;
    GameEvents.GearSoldEvent -= OnGearSold;
    GameEvents.MissionClaimedEvent -= OnMissionClaimed;
    GameEvents.AchievementClaimedEvent -= OnAchievementClaimed;
    GameEvents.TournamentClaimedEvent -= OnTournamentClaimed;
    GameEvents.MuseumCollectedEvent -= OnMuseumCollected;
    GameEvents.StarCountChangedEvent -= OnStarCountChanged;
    GameEvents.VideoRewardClaimedEvent -= OnVideoRewardClaimed;
    GameEvents.InviteRewardRedeemedEvent -= OnInviteRewardRedeemed;
    GameEvents.PowerupReceivedEvent -= OnPowerupReceived;
    GameEvents.InventoryChangedEvent -= OnInventoryChanged;
  }

  private void OnBackendRewardClaimed(IReward reward, bool isSilentReward)
  {
    // Silent rewards are still redeemed; only the popup is skipped.
    var rewards = reward.Redeem();
    if (!isSilentReward)
    {
      ShowPopupRewards(rewards, "txt_popupBackendRewardClaimedTitle", PopupPriority.next);
    }
  }
  private void OnTapjoyMessageRewardClaimed(IReward reward)
  {
    var rewards = reward.Redeem();
    // Unlike the backend handler, this one has no silent option and always attempts a popup.
    ShowPopupRewards(rewards, "txt_popupBackendRewardClaimedTitle", PopupPriority.next);
  }


  private void OnStarCountChanged(string locationId, StarType type, int newStarCount)
  {
    // A location without a reward for this star type gives null. That case is treated as an empty
    // list, so the redeemed event and the level-up popup still happen.
    var reward = Databases.LocationDB.GetReward(locationId, type, new EventContextIncomeStarCountChanged(locationId, newStarCount));
    var rewards = reward != null ? reward.Redeem() : new List<IReward>();

    // The redeemed event is raised before the popup is queued. The popup is pushed directly, so
    // loot boxes are not filtered out of it.
    GameEvents.OnStarCountChangedRedeemed(locationId, type, newStarCount, rewards);
    this.YieldAndExecute(() =>
        { AutoSingleton<PopupManager>.Instance.Push(PopupLevelUp.Create(type, rewards, newStarCount), PopupPriority.normal); });
  }

  private void OnVideoRewardClaimed(PlacementId placementId)
  {
    // Only two placements are handled. The museum one grants a single museum-double loot, and the
    // random one claims the player's next reward.
    if (placementId == PlacementId.VideoMuseumClaim)
    {
      var reward = new LootReward(new Inventory(LootDatabase.LOOT_MUSEUM_DOUBLE_ID, 1), string.Empty,
                new EventContextIncomeVideoReward(placementId));
      reward.Redeem();
    }
    else if (placementId == PlacementId.VideoRandomRewardClaim)
    {
      Player.Current.Rewards.ClaimNextReward();
    }
    else
    {
      Debug.LogWarning(string.Format("Reward for video placement not supported : {0}", placementId));
    }
  }

  private void OnRandomRewardClaimed(RandomRewardConfig config)
  {
    var e = new EventContextIncomeRandomReward();
    // An id that fails to build grants nothing and shows nothing.
    var reward = RewardFactory.Create(config.RewardId, e);
    if (reward != null)
    {
      var rewards = reward.Redeem();
      ShowPopupRewards(rewards, "txt_popupRandomRewardTitle", PopupPriority.immediate);
    }
  }

  private void OnFishBookRewardClaimed(FishBookConfig config, Rating rating)
  {
    // A rating with no configured reward only logs. A configured id that fails to build does
    // nothing at all, not even the event.
    if (config.Rewards.ContainsKey(rating))
    {
      var reward = RewardFactory.Create(config.Rewards[rating], new EventContextIncomeFishBookReward());
      if (reward != null)
      {
        var rewards = reward.Redeem();

        GameEvents.OnFishBookEntryRewardRedeemed(config, rating, rewards);
        // Loot such as coins is left out of this popup, and no popup appears if only loot was
        // given.
        ShowPopupRewardsWithNoLoot(rewards, "txt_popupFishBookRewardTitle", PopupPriority.immediate);
      }
    }
    else
    {
      Debug.LogWarning("No reward found for fish book entry : " + config.Id + " - " + rating.ToString());
    }
  }

  private void AddFishXP(FishProfile fp)
  {
    var value = fp.GetXP();
    if (AutoSingleton<CheatsManager>.Instance.FastProgress.Enabled)
    {
      // Example: 25 XP becomes 250 with the fast-progress cheat on.
      value *= 10;
    }
    // XP is granted with no income event and an empty reward id.
    var reward = new LootReward(new Inventory(LootDatabase.LOOT_XP_ID, value), string.Empty, null);
    reward.Redeem();
  }

  private void OnFishAddedToAquarium(FishProfile fp, AquariumProfile ap)
  {
    AddFishXP(fp);
  }

  private void OnFishSold(FishProfile fp)
  {
    AddFishValue(fp.GetSellingPrice(), new EventContextIncomeFishSold());
    AddFishXP(fp);
  }

  /// <summary>
  /// An aquarium sale pays the maximum selling price and, unlike a normal sale, grants no XP.
  /// </summary>
  private void OnAquariumFishSold(FishProfile fp, AquariumProfile ap)
  {
    AddFishValue(fp.GetMaxSellingPrice(), new EventContextIncomeAquarium());
  }

  private void OnFishSentToMuseum(FishProfile fp)
  {
    AddFishValue(fp.GetMuseumSellingPrice(), new EventContextIncomeFishSentToMuseum());
    AddFishXP(fp);
  }

  private void AddFishValue(Inventory inv, EventContextIncome e)
  {
    // A new Inventory is built each time, so the caller's object keeps its amount. Both
    // multipliers stack: 40 becomes 40 × 10 × 2 = 800.
    if (AutoSingleton<CheatsManager>.Instance.FastProgress.Enabled)
    {
      inv = new Inventory(inv.LootId, inv.Amount * 10);
    }

    if (Player.Current.Loot.HasCoinDoubler())
    {
      inv = new Inventory(inv.LootId, inv.Amount * 2);
    }

    var reward = new LootReward(inv, string.Empty, e);
    reward.Redeem();
  }

  private void OnGearRefill(Gear gear, int amount)
  {
    // The refill is granted as a gear reward for the gear's config and UID with the refilled
    // amount.
    var reward = new GearReward(gear.Config, amount, gear.UID, new EventContextIncomeGearRefill(gear, amount));
    reward.Redeem();
  }

  private void OnProductPurchase(ProductConfig config)
  {
    var reward = RewardFactory.Create(config.RewardId, new EventContextIncomeShopPurchase(config));
    // An id that fails to build grants nothing and shows no popup.
    if (reward != null)
    {
      var rewards = reward.Redeem();
      
      //Don't show a popup for free products (it would show for each free product each time the shop is opened, no good)
      if (!config.IsFree())
      {
        ShowPopupRewards(rewards, "txt_popupRewardTitle", PopupPriority.immediate);
      }
    }
  }

  private void OnGearSold(Gear gear)
  {
    var reward = new LootReward(gear.GetSellInventory(), string.Empty, new EventContextIncomeGearSold());
    reward.Redeem();
  }

  private void OnMissionClaimed(Mission mission)
  {
    var reward = mission.GetReward();
    var rewards = reward.Redeem();

    // With the missions cheat on, the rewards are still granted and the event still raised; only
    // the popup is hidden.
    if (!AutoSingleton<CheatsManager>.Instance.Missions.Enabled)
    {
      ShowPopupRewardsWithNoLoot(rewards, "txt_popupMissionRewardTitle", PopupPriority.normal);
    }

    GameEvents.OnMissionRedeemed(mission, rewards);
  }

  private void OnAchievementClaimed(Achievement achievement)
  {
    var reward = RewardFactory.Create(achievement.Config.RewardId, new EventContextIncomeAchievement(achievement));
    if (reward != null)
    {
      var rewards = reward.Redeem();
      ShowPopupRewardsWithNoLoot(rewards, "txt_popupAchievementRewardTitle", PopupPriority.normal);
      GameEvents.OnAchievementRedeemed(achievement, rewards);
    }
  }

  private void OnTournamentClaimed(Tournament tournament, List<IReward> rewards)
  {
    // Each reward gets its own popup and its own redeemed event. The event is raised even when the
    // reward gave nothing.
    foreach (var reward in rewards)
    {
      var claimedRewards = reward.Redeem();
      if (claimedRewards.Count > 0)
      {
        ShowPopupRewards(claimedRewards, "txt_popupRewardTournament", PopupPriority.normal);
      }
      GameEvents.OnTournamentRedeemed(tournament, claimedRewards);
    }
  }

  private void OnMuseumCollected(Dictionary<MuseumProfile, Inventory> collected)
  {
    // The amounts of all museums are summed into the first inventory met, which is changed in
    // place. Only that inventory's loot id is kept, so the total is meaningful when all entries
    // share one loot id. An empty dictionary grants nothing.
    Inventory inventory = null;
    if (collected.Count > 0)
    {
      foreach (var inv in collected.Values)
      {
        if (inventory == null)
        {
          inventory = inv;
        }
        else
        {
          inventory.Amount += inv.Amount;
        }
      }

      var reward = new LootReward(inventory,
                       string.Empty,
                       new EventContextIncomeMuseumCollect());

      reward.Redeem();
    }
  }

  private void OnInviteRewardRedeemed(IReward reward)
  {
    var rewards = reward.Redeem();
    if (rewards.Count > 0)
    {
      ShowPopupRewards(rewards, "txt_popupRewardTitle", PopupPriority.normal);
    }
  }

  private void OnPowerupReceived(PowerupConfig config)
  {
    // An invalid config is ignored, and a reward that yields nothing shows no popup.
    if (config.IsValid())
    {
      var reward = RewardFactory.Create(config.GetRewardId(), null);
      if (reward != null)
      {
        var rewards = reward.Redeem();
        if (rewards.Count > 0)
        {
          ShowPopupRewards(rewards, "txt_popupRewardTitle", PopupPriority.normal);
        }
      }
    }
  }

  /// <summary>
  /// A loot box is opened as it arrives: each box is taken, its reward redeemed, and what came out
  /// is shown under the box's title.
  /// </summary>
  private void OnInventoryChanged(Inventory inventory, int delta, EventContext e)
  {
    // Negative deltas fail this test, so the removal below cannot re-enter this branch. Example:
    // receiving 3 boxes removes 3, redeems the box's reward 3 times and shows all results in one
    // popup.
    if (delta > 0 && LootDatabase.IsLootBox(inventory.LootId))
    {
      Player.Current.Loot.Add(new Inventory(inventory.LootId, -delta), null);
      var rewards = new List<IReward>();
      for (int i = 0; i < delta; i++)
      {
        rewards.AddRange(RewardFactory.Create(LootDatabase.GetLootBoxRewardId(inventory.LootId), null).Redeem());
      }
      // The title comes from the box's loot config, and the popup uses the default normal
      // priority.
      ShowPopupRewards(rewards, Databases.LootDB.GetLootConfig(inventory.LootId).GetTitle());
    }
  }

  private void ShowPopupRewardsWithNoLoot(List<IReward> rewards, string title, PopupPriority priority = PopupPriority.normal)
  {
    // Every LootReward is dropped here, not just loot boxes, before the loot-box filtering in
    // ShowPopupRewards.
    var popupRewards = rewards.FindAll(
                           (IReward r) =>
                           { return !(r is LootReward); }
                       );

    if (popupRewards.Count > 0)
    {
      ShowPopupRewards(popupRewards, title, priority);
    }
  }

  private void ShowPopupRewards(List<IReward> rewards, string title, PopupPriority priority = PopupPriority.normal)
  {
    //Remove lootbox rewards from popups because those rewards open a lootbox popup
    //that will in turn redeem those rewards, and show a popup.
    //Let's avoid non important double popups here
    var rewardsToShow = new List<IReward>();
    foreach (var reward in rewards)
    {
      var lootReward = reward as LootReward;
      if (lootReward == null || !LootDatabase.IsLootBox(lootReward.Inventory.LootId))
      {
        rewardsToShow.Add(reward);
      }
    }

    // Nothing is queued when every reward was filtered out. Each call builds its own list, so the
    // deferred push sees only this call's rewards.
    if (rewardsToShow.Count > 0)
    {
      this.YieldAndExecute(() =>
          { AutoSingleton<PopupManager>.Instance.Push(PopupReward.Create(rewardsToShow, title), priority); });
    }
  }
}
