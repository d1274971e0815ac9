/*
 * Pairs a fish id string with an integer amount of that fish.
 */
using UnityEngine;

public struct CrossPromoERT2Needs
{
    public string FishId;
    public int Amount;
}
