/*
 * Models one world's museum, which builds up coins over time. The maximum loot is the sum of the
 * values of the non-special fish collected in that world's fish book, and the production rate is a
 * base coins per minute plus a boost for each special fish. A timer tracks the fill from empty to
 * max: loot is the max scaled by the timer's fraction and an integer factor. Collect reads the
 * loot, resets the timer and the factor, and recomputes rate and max from the current fish book.
 */
using System.Collections.Generic;

using UnityEngine;
using System.Collections;

public class MuseumProfile
{
    private Timer _timer;
    private WorldConfig _worldConfig;

    private float _productionRate;
    /// <summary>
    /// This multiplier applies to current and max loot, is never below 1, and goes back to 1 on
    /// Collect.
    /// </summary>
    private int _factor;
    private Inventory _maxLoot;
    /// <summary>
    /// The default is 5 coins per minute before the special-fish boosts.
    /// </summary>
    private float _baseCoinsPerMinute = Databases.KeyValueDB.Get<float>(KeyValueKeys.MUSEUM.COINS_PER_MINUTE, 5.0f);
    /// <summary>
    /// Each special fish adds this much, 0.1 by default, to the coins per minute.
    /// </summary>
    private float _specialFishRateBoost = Databases.KeyValueDB.Get<float>(KeyValueKeys.MUSEUM.SPECIAL_FISH_RATE_BOOST, 0.1f);

    public MuseumProfile(WorldConfig worldConfig) : this(worldConfig, null) { }
    public MuseumProfile(WorldConfig worldConfig, Timer timer)
    {
        this._worldConfig = worldConfig;
        this._timer = timer;
        this._factor = 1;

        if (this._timer == null)
        {
            // Without a saved timer, a new Timer(0) is used.
            this._timer = new Timer(0);
        }

        // Rate and max loot are worked out at construction from the player's current fish book for
        // this world.
        InitState();
    }

    public string WorldId
    {
        get { return this._worldConfig.Id; }
    }

    public static MuseumProfile FromJsonData(Hashtable data)
    {
        // Null data gives null. A missing "Timer" key goes through the constructor that creates a
        // new timer.
        if (data != null)
        {
            string worldId = JsonUtil.ExtractString(data, "WorldId");
            WorldConfig config = Databases.WorldDB.GetWorldConfig(worldId);

            Hashtable timerHash = JsonUtil.ExtractHashtable(data, "Timer", null, false);
            if (timerHash != null)
            {
                return new MuseumProfile(config, Timer.FromJsonData(timerHash));
            }
            else
            {
                return new MuseumProfile(config);
            }
        }

        return null;
    }

    public Hashtable ToJsonData()
    {
        Hashtable obj = new Hashtable();
        obj["WorldId"] = this._worldConfig.Id;
        obj["Timer"] = this._timer.ToJsonData();
        return obj;
    }

    private void ResetTimer()
    {
        this._timer.Reset();
        // The timer is registered again after the reset so that the expiry event fires for the new
        // fill.
        this.RegisterTimer();
    }

    public LocalizedText GetTitle()
    {
        return new LocalizedText("txt_museumWorldTitle", _worldConfig.GetTitle());
    }

    public bool IsFull()
    {
        // The museum is full when it holds loot and its timer has no time left.
        return this.CanCollect() && this.GetRemainingTime() <= 0;
    }

    public int GetFishValue(FishProfile profile)
    {
        int basePrice = Databases.KeyValueDB.Get<int>(KeyValueKeys.MUSEUM.BASE_PRICE, 50);
        // The rarity's enum value is multiplied by the base price, 50 by default; for example, an
        // enum value of 3 gives 150.
        return (int)profile.Config.Rarity * basePrice;
    }

    private void InitState()
    {
        var collectedFish = Player.Current.FishBook.GetBookAllFishProfiles(_worldConfig);
        this._productionRate = this.ComputeProductionRate(collectedFish);
        this._maxLoot = this.ComputeMaxLoot(collectedFish);
    }

    public void RefreshState()
    {
        var collectedFish = Player.Current.FishBook.GetBookAllFishProfiles(_worldConfig);
        var currentLootAmount = this.GetCurrentLoot().Amount;
        var currentProductionRate = this.ComputeProductionRate(collectedFish);
        var currentMaxLoot = this.ComputeMaxLoot(collectedFish);

        // The current loot is converted into the seconds it would take at the new rate; for
        // example, 100 coins at 5 per minute gives 1200 s, which is passed negated to
        // UpdateStartTime.
        int elapsedSeconds = Mathf.RoundToInt((currentLootAmount / currentProductionRate) * 60);
        this._timer.UpdateStartTime(-elapsedSeconds);
        // The new duration is the time to fill the new max at the new rate; for example, 500 coins
        // at 5 per minute gives 6000 s.
        this._timer.UpdateDuration((currentMaxLoot.Amount / currentProductionRate) * 60);

        this._productionRate = currentProductionRate;
        this._maxLoot = currentMaxLoot;
    }

    private Inventory ComputeMaxLoot(List<FishProfile> fishProfiles)
    {
        int max = 0;
        foreach (FishProfile fp in fishProfiles)
        {
            // special fish do not count towards loot amount
            if (!fp.Config.IsSpecial())
            {
                // The sum uses each non-special fish's value; for example, two fish worth 100 and
                // 150 give a max of 250 coins.
                max += GetFishValue(fp);
            }
        }

        return new Inventory(LootDatabase.LOOT_COIN_ID, max);
    }

    private float ComputeProductionRate(List<FishProfile> fishProfiles)
    {
        float rate = this._baseCoinsPerMinute;
        foreach (FishProfile fp in fishProfiles)
        {
            if (fp.Config.IsSpecial())
            {
                // For example, three special fish with the defaults give 5 + 0.3 = 5.3 coins per
                // minute.
                rate += this._specialFishRateBoost;
            }
        }

        return rate;
    }
    
    public float GetRemainingTime()
    {
        return this._timer.GetRemainingTime();
    }

    public float GetProductionRate()
    {
        return this._productionRate;
    }

    public bool CanCollect()
    {
        return this.GetCurrentLoot().Amount > 0;
    }

    public Inventory Collect()
    {
        // The loot is read before the timer reset, which changes the fraction that GetCurrentLoot
        // uses.
        Inventory inv = this.GetCurrentLoot();
        this.ResetTimer();
        this.SetFactorValue(1);
        this.RefreshState();

        return inv;
    }

    public Inventory GetCurrentLoot()
    {
        // The amount is floored before the factor is applied: a max of 500, a fraction of 0.25 and
        // a factor of 2 give 125 × 2 = 250.
        return new Inventory(this._maxLoot.LootId, Mathf.FloorToInt(this._maxLoot.Amount * this._timer.Value01()) * this._factor);
    }

    public float GetProgress()
    {
        // A museum with no max loot always shows zero progress.
        return this.GetMaxLoot().Amount > 0 ? this._timer.Value01() : 0;
    }

    public float GetNextCoinProgress()
    {
        if (this.GetMaxLoot().Amount > 0)
        {
            // This is the seconds per coin: at 5 coins per minute one coin takes 12 s; with 30 s
            // remaining, 30 % 12 = 6, so the progress is 1 − 6/12 = 0.5.
            var productionFrequency = 60 / this._productionRate;
            var remainingProductionDelay = this._timer.GetRemainingTime() % productionFrequency;
            return 1f - (remainingProductionDelay / productionFrequency);
        }

        return 0;
    }

    public Inventory GetMaxLoot()
    {
        return new Inventory(this._maxLoot.LootId, this._maxLoot.Amount * this._factor);
    }

    public void SetFactorValue(int factor)
    {
        // Factors below 1 are ignored, so the multiplier can never reduce or zero out the loot.
        if (factor >= 1)
        {
            this._factor = factor;
        }
    }

    public void RegisterTimer()
    {
        // A finished timer is not registered, so no expiry event comes from it.
        if (!this._timer.IsDone())
        {
            TimerManager.Instance.RegisterTimer(_timer, OnTimerExpired);
        }
    }

    public void UnregisterTimer()
    {
        TimerManager.Instance.UnregisterTimer(_timer);
    }

    private void OnTimerExpired(Timer timer)
    {
        GameEvents.OnMuseumFull(this);
    }
}
