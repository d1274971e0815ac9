/*
 * Defines a tournament's settings and the rank maths behind its rewards. Tiers are portions of the
 * field laid out in order: positions 1 to N fall in the first tier, the next block in the second,
 * and so on. GetTier, GetTierMinPosition and GetTierMaxPosition all walk that same order.
 * GetScheduledEvent turns the start and end dates, plus a duration and repeat period in minutes,
 * into the window that is open now or the next one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tournament tier.
/// </summary>
public struct TournamentTier
{
    public static TournamentTier Invalid = new TournamentTier();

    public int Tier;
    public float Portion;
    public bool IsLastTier;

    public TournamentTier(int tier, float portion, bool isLastTier)
    {
        Tier = tier;
        Portion = portion;
        IsLastTier = isLastTier;
    }

    #region Public
    public bool IsValid()
    {
        return Portion > 0 && Portion <= 1;
    }

    /// <summary>
    /// Rounds the tier's share of the field to whole players but never goes below one. For example,
    /// 0.1 of 3 players gives 0.3, which rounds to 0 and is raised to 1.
    /// </summary>
    public int GetPlayerNumber(long nbPlayers)
    {
        return Mathf.Max(1, Mathf.RoundToInt(Portion * nbPlayers));
    }

    public string GetTournamentRewardId(string tournamentId)
    {
        return 
            "reward" + 
            StringUtil.UppercaseFirst(tournamentId) + 
            "Tier" + Tier;
    }
    #endregion
}

/// <summary>
/// Tournament config used by Tournament db.
/// </summary>
public struct TournamentConfig
{
    public static TournamentConfig Invalid = new TournamentConfig() { Id = "invalid" };

    public string Id;

    public string ModeId;

    public string BracketId;

    public bool UseModeIcon;

    public DateTime StartDate;

    public DateTime EndDate;

    public int Duration;

    public int Repeat;

    public string PriceLootId;

    public int PriceAmount;

    public List<TournamentTier> Tiers;

    #region Public
    public string GetTitleStringId()
    {
        return "txt_" + Id;
    }

    public string GetDescriptionStringId()
    {
        return "txt_" + Id + "Desc";
    }

    /// <summary>
    /// Uses the tournament's own description key when it exists. Otherwise it falls back to the
    /// mode's description, and it returns the missing key only when no mode can be built.
    /// </summary>
    public LocalizedText GetDescription()
    {
        string descr = GetDescriptionStringId();
        if (!LocalizationManager.HasKey(descr))
        {
            Mode mode = GetMode();
            if (mode != null)
            {
                return mode.GetDescription();
            }
        }
        return new LocalizedText(descr);
    }

    public GameObject GetIcon()
    {
        return ImageHelper.CreateImageFromUrl("https://static.game.example/tournament/" + Id + ".png", null);
    }

    public Price GetPrice()
    {
        return new Price(PriceLootId, PriceAmount);
    }

    /// <summary>
    /// Walks tiers in order, summing player counts; e.g. portions 0.1 and 0.2 of 100 give positions
    /// 1-10 tier 1, 11-30 tier 2. The last tier takes every remaining position up to nbTotal; past
    /// that it returns Invalid.
    /// </summary>
    public TournamentTier GetTier(long nbTotal, int position)
    {
        int total = 0;
        foreach (TournamentTier tier in Tiers)
        {
            total += tier.GetPlayerNumber(nbTotal);
            if (position <= total || (tier.IsLastTier && position <= nbTotal))
            {
                return tier;
            }
        }

        return TournamentTier.Invalid;
    }

    /// <summary>
    /// Starts at 1 and adds the player count of each tier before the requested one, stopping at the
    /// first tier with an equal or higher Tier number, so Tiers must be in ascending order. With
    /// portions 0.1 and 0.2 of 100, tier 2 starts at 11.
    /// </summary>
    public int GetTierMinPosition(long nbPlayers, TournamentTier tier)
    {
        int position = 1;
        foreach (TournamentTier t in Tiers)
        {
            if (t.Tier >= tier.Tier)
            {
                break;
            }

            position += t.GetPlayerNumber(nbPlayers);
        }

        return position;        
    }

    /// <summary>
    /// The last tier runs to the final player. Any other tier ends one short of the next block; for
    /// example, tier 2 above ends at 11 + 20 - 1 = 30.
    /// </summary>
    public int GetTierMaxPosition(long nbPlayers, TournamentTier tier)
    {
        if (tier.IsLastTier)
        {
            return Convert.ToInt32(nbPlayers);
        }

        return GetTierMinPosition(nbPlayers, tier) + tier.GetPlayerNumber(nbPlayers) - 1;
    }

    /// <summary>
    /// Builds a full tournament through the factory only to read its mode. An invalid config gives
    /// null.
    /// </summary>
    private Mode GetMode()
    {
        return IsValid() ? TournamentFactory.Create(this).Mode : null;
    }

    /// <summary>
    /// Returns null when there is no valid clock, after EndDate, or when forceNext asks for a next
    /// window that does not exist. Before StartDate it returns the first window.
    /// </summary>
    public ScheduledEvent GetScheduledEvent(bool forceNext = false)
    {
        if (!UnbiasedTime.Instance.IsValid)
        {
            Debug.Log(string.Format("Unbiased Time is invalid. Unable to obtain schedule for tournament {0}", Id));
            return null;
        }


        DateTime now = UnbiasedTime.Instance.UtcNow();
        if (now < StartDate)
        {
            // Duration zero or less means a single window lasting until EndDate.
            DateTime end = (Duration > 0) ? StartDate.AddMinutes(Duration) : EndDate;
            return new ScheduledEvent(StartDate, end);
        }
        else if (now >= EndDate)
        {
            return null;
        }

        if (Duration <= 0)
        {
            return forceNext ? null : new ScheduledEvent(StartDate, EndDate);
        }

        double elapsedTime = (now - StartDate).TotalMinutes;
        // Without a repeat period there is a single window of Duration minutes, and the result
        // stays null once that time has passed.
        if (Repeat <= 0)
        {
            bool isFinished = (elapsedTime >= Duration) || forceNext;
            return isFinished ? null : new ScheduledEvent(StartDate, StartDate.AddMinutes(Duration));
        }

        // Gives the position inside the current cycle. For example, with Duration 60 and Repeat
        // 1440, at 1470 minutes after start delta is 30 < 60, so the window opened at minute 1440.
        // At 1560 minutes delta is 120, so the next window opens at minute 2880.
        double delta = elapsedTime % Repeat;
        if (delta < Duration && !forceNext)
        {
            DateTime start = StartDate.AddMinutes(Math.Floor(elapsedTime / Repeat) * Repeat);
            return new ScheduledEvent(start, start.AddMinutes(Duration));
        }
        else
        {
            DateTime start = StartDate.AddMinutes(Math.Ceiling(elapsedTime / Repeat) * Repeat);
            DateTime end = start.AddMinutes(Duration);

            // Only the start is compared to EndDate, so the last window may end after EndDate.
            if (start >= EndDate)
            {
                return null;
            }

            return new ScheduledEvent(start, end);
        }
    }

    public bool IsValid()
    {
        return Id != Invalid.Id;
    }
    #endregion
}
