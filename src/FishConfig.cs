using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The static definition of one fish species. Size, mass and power grow with a quality factor
/// from 0 (the smallest) to 1 (the biggest).
/// </summary>
public struct FishConfig
{
    public string Id;
    public FishType Type;
    public Rarity Rarity;
    public Element Element;
    public string WorldId;
    public List<string> LocationIds;
    public float MinLength;
    public float MaxLength;
    public float MinMass;
    public float MaxMass;
    public int PowerMin;
    public int BaseXP;
    public int BasePrice;
    public FishSpecies Species;

    public static FishConfig Invalid = new FishConfig { Id = "invalid", LocationIds = new List<string>() };

    /// <summary>
    /// The text id of the species name.
    /// </summary>
    public string GetName()
    {
        return "txt_" + Id;
    }

    public bool IsSpecial()
    {
        return Type == FishType.special;
    }

    public float GetMass(float factor)
    {
        return Mathf.Lerp(MinMass, MaxMass, factor);
    }

    public float GetLength(float factor)
    {
        return Mathf.Lerp(MinLength, MaxLength, factor);
    }

    public int GetFishPowerMin()
    {
        return PowerMin;
    }

    public bool IsValid()
    {
        return !string.IsNullOrEmpty(Id) && Id != Invalid.Id;
    }
}
