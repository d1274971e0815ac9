/*
 * Runs a hunt mode around one target fish. Init picks the fish, either the configured one or a
 * seeded random non-epic fish from the mode's location. While registered, catch messages for that
 * fish keep the best profile per fish id, and the total length of those profiles becomes the mode
 * score. The caught profiles are saved and restored as a JSON array.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ModeHunt : Mode
{
    private FishConfig _fishHunted;

    /// <summary>
    /// This holds the best caught profile for each fish id. The Hashtable constructor creates it in
    /// FromData; for the config constructor it stays null until Init runs.
    /// </summary>
    private Dictionary<string, FishProfile> _fishCaught;

    public ModeHunt(ModeConfig mc) : base(mc) { }
    public ModeHunt(Hashtable ht) { FromData(ht); }

    public FishConfig FishHunted { get { return _fishHunted; } }

    public override string LocationId
    {
        get
        {
            // The hunted fish's first location is used; with no locations the invalid location id
            // is returned.
            if (_fishHunted.LocationIds.Count > 0)
            {
                return _fishHunted.LocationIds[0];
            }

            return LocationConfig.Invalid.Id;
        }
    }

    public FishProfile GetFishCaught(string id)
    {
        if (_fishCaught.ContainsKey(id))
        {
            return _fishCaught[id];
        }

        // A fish that has not been caught yet gives null.
        return null;
    }

    public override LocalizedText GetTitle()
    {
        return new LocalizedText(this._config.GetTitleId(), new LocalizedText(this._fishHunted.GetName()));
    }

    public override LocalizedText GetDescription()
    {
        return new LocalizedText(this._config.GetDescriptionId(), new LocalizedText(this._fishHunted.GetName()));
    }

    public override GameObject GetIcon()
    {
        WidgetFish fish = WidgetFish.Create(_fishHunted);
        fish.ShowBackground(false);
        // The background is hidden and the rarity styling is applied so the widget works as a mode
        // icon.
        fish.SetupRarity(_fishHunted.Rarity);

        return fish.gameObject;
    }

    public override void Init()
    {
        // With no FishId in the config, the lookup is skipped and the invalid config is used,
        // which leads to the location-based pick below.
        FishConfig fishConfig = string.IsNullOrEmpty(this._config.FishId) 
            ? FishConfig.Invalid 
            : Databases.FishDB.GetFishConfig(this._config.FishId);
        if (fishConfig.IsValid())
        {
            this._fishHunted = fishConfig;
        }
        else
        {
            LocationConfig locConfig = Databases.LocationDB.GetLocationConfig(this._config.LocationId);
            if (locConfig.IsValid())
            {
                // Only regular fish rated below Epic can be drawn.
                List<FishConfig> notSpecialFishConfigs = locConfig.GetRegularFishConfigs().FindAll(fc => fc.Rarity < Rarity.Epic);
                if (notSpecialFishConfigs.Count > 0)
                {
                    // Seeding with the mode's Seed makes the same seed draw the same fish, so
                    // every run of a given mode hunts the same target.
                    System.Random rd = new System.Random(Seed);
                    this._fishHunted = notSpecialFishConfigs[rd.Next(0, notSpecialFishConfigs.Count)];
                }
            }
        }

        // The dictionary is created only when it is missing, so profiles loaded through FromData
        // are kept.
        if (_fishCaught == null)
        {
            _fishCaught = new Dictionary<string, FishProfile>();
        }
    }

    protected override void FromData(Hashtable data)
    {
        _fishCaught = new Dictionary<string, FishProfile>();
        ArrayList fish = JsonUtil.ExtractArrayList(data, "FishCaught");
        if (fish != null)
        {
            foreach (var d in fish)
            {
                Hashtable h = d as Hashtable;
                if (h != null)
                {
                    FishProfile fp = FishProfile.FromJsonData(h);
                    // Profiles are keyed by their config id.
                    _fishCaught.Add(fp.Config.Id, FishProfile.FromJsonData(h));
                }
            }
        }

        // The caught fish are read before the base mode data.
        base.FromData(data);
    }

    public override Hashtable ToJsonData()
    {
        Hashtable obj = base.ToJsonData();
        ArrayList fish = new ArrayList();
        foreach (var f in _fishCaught.Values)
        {
            fish.Add(f.ToJsonData());
        }
        obj["FishCaught"] = fish;

        return obj;
    }

    public override void Register()
    {
        // Each Register must be paired with Unregister, or the handler stays subscribed to the
        // static event.
        GameEvents.MessageEvent += OnMessage;
    }

    public override void Unregister()
    {
        GameEvents.MessageEvent -= OnMessage;
    }

    private void OnMessage(Message m)
    {
        // Only catch messages whose target is a FishEntity of the hunted species count.
        if (m is MessageCatchedEntity)
        {
            FishEntity fe = m.To as FishEntity;
            if (fe != null)
            {
                if (_fishHunted.Id == fe.Config.Id)
                {
                    if (_fishCaught.ContainsKey(fe.Config.Id))
                    {
                        // A repeat catch replaces the stored profile only when it compares
                        // greater, and only then is the score change reported.
                        if (fe.Profile.CompareTo(_fishCaught[fe.Config.Id]) > 0)
                        {
                            _fishCaught[fe.Config.Id] = fe.Profile;
                            OnModeScoreChanged();
                        }
                    }
                    else
                    {
                        _fishCaught.Add(fe.Config.Id, fe.Profile);
                        OnModeScoreChanged();
                    }
                }
            }
        }
    }

    public override GameObject GetInfoWidget()
    {
        return WidgetModeHunt.Create(this).gameObject;
    }

    /// <summary>
    /// This adds up GetLength over every stored profile, including any loaded from saved data.
    /// </summary>
    private float GetTotalLength()
    {
        float length = 0.0f;
        foreach (FishProfile fp in _fishCaught.Values)
        {
            length += fp.GetLength();
        }
        return length;
    }

    public override string GetFormattedScore()
    {
        return this.FormatScore(GetTotalLength());
    }

    public override float GetAdjustedScore(float score)
    {
        // This reverses the scaling in OnModeScoreChanged: a reported 1234567 gives back 1.234567.
        return score * 0.000001f;
    }

    public override string FormatScore(float score)
    {
        return UnitUtil.GetFormattedLength(score);
    }

    private void OnModeScoreChanged()
    {
        // The length is scaled by 1,000,000 and floored to an int, so 1.2345678 becomes 1234567.
        OnModeScoreChanged(Mathf.FloorToInt(GetTotalLength() * 1000000.0f));
    }
}
