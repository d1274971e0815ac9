/*
 * Contract for anything fish can eat, which reports its rarity, food type and world id.
 */
using UnityEngine;

public interface IFishFood
{
    Rarity   GetFoodRarity();
    FoodType GetFoodType();
    string   GetFoodWorldId();
}
