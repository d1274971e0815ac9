using System;
using UnityEngine;

/// <summary>
/// Debug cheats, one object each; the toggles last for the session.
/// </summary>
public class CheatsManager : AutoSingleton<CheatsManager>
{
    public readonly ExtraLootCheat ExtraLoot = new ExtraLootCheat();
    public readonly ToggleCheat FishAlwaysBite = new ToggleCheat("Fish always bite");
    public readonly ToggleCheat FastProgress = new ToggleCheat("Fast progress");
    public readonly ToggleCheat UnlockEverything = new ToggleCheat("Unlock everything");
    public readonly BountiesCheat Bounties = new BountiesCheat();
    public readonly MissionsCheat Missions = new MissionsCheat();
    public readonly CustomizablesCheat Customizables = new CustomizablesCheat();
    public readonly FishCheat Fish = new FishCheat();
    public readonly CoinDoublerCheat CoinDoubler = new CoinDoublerCheat();

    private static string OnOff(string name, bool on)
    {
        return name + ": " + (on ? "ON" : "OFF");
    }

    public class ExtraLootCheat
    {
        public void AddCoins() { Add(LootDatabase.LOOT_COIN_ID, 10000); }

        public void AddCash() { Add(LootDatabase.LOOT_CASH_ID, 1000); }

        public void AddTrophies() { Add(LootDatabase.LOOT_TOURNAMENT_MEDAL_ID, 100); }

        public void AddXP() { Add(LootDatabase.LOOT_XP_ID, 1000); }

        private void Add(string lootId, int amount)
        {
            Player.Current.Loot.Add(new Inventory(lootId, amount), null);
        }
    }

    public class ToggleCheat
    {
        private string _name;

        public ToggleCheat(string name)
        {
            _name = name;
        }

        public bool Enabled { get; private set; }

        public void Toggle()
        {
            Enabled = !Enabled;
        }

        public string GetDescription()
        {
            return OnOff(_name, Enabled);
        }
    }

    public class BountiesCheat
    {
        /// <summary>
        /// Drops the current bounties and the wait for new ones, then hands out new ones.
        /// </summary>
        public void ResetBounties()
        {
            Player.Current.Bounties.Clear();
            Player.Current.Bounties.SetTimer(null);
            AutoSingleton<BountiesManager>.Instance.GenerateBounties();
        }
    }

    public class MissionsCheat
    {
        /// <summary>
        /// On once the missions menu was opened: claims then show no reward popups.
        /// </summary>
        public bool Enabled { get; private set; }

        public void ShowMenu()
        {
            Enabled = true;
            AutoSingleton<MenuManager>.Instance.Push(MenuContent.Create(ContentQuests.Create(ContentQuests._bountiesTabId)));
        }
    }

    public class CustomizablesCheat
    {
        /// <summary>
        /// Gives every customization the player does not own yet.
        /// </summary>
        public void UnlockAll()
        {
            foreach (GearConfig config in Databases.GearDB.GetGearConfigs())
            {
                if (config.IsCustomization() && Player.Current.Gear.GetUniqueGearCount(config.Id) == 0)
                {
                    new GearReward(config, 1, null, null).Redeem();
                }
            }
        }
    }

    public class FishCheat
    {
        /// <summary>
        /// The fish list of the location being played, or else of the latest location, whose
        /// entries spawn or catch a fish.
        /// </summary>
        public void ShowMenu()
        {
            LocationConfig location = GameManager.IsCreated() ? GameManager.Instance.Location.Config
                : Databases.LocationDB.GetLocationConfig(Player.Current.Progress.GetLatestLocationId());
            AutoSingleton<MenuManager>.Instance.Push(MenuContent.Create(ContentCheatFishList.Create(location)));
        }
    }

    public class CoinDoublerCheat
    {
        public void ToggleIt()
        {
            PlayerLootProfile loot = Player.Current.Loot;
            loot.Set(new Inventory(LootDatabase.LOOT_COIN_DOUBLER_ID, loot.HasCoinDoubler() ? 0 : 1), null);
        }

        public string GetDescription()
        {
            return OnOff("Coin doubler", Player.Current.Loot.HasCoinDoubler());
        }
    }
}
