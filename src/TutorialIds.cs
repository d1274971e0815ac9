/*
 * Identifies each tutorial step, with invalid set to -1 and swipe as the first real step at 0.
 */
using UnityEngine;

public enum TutorialIds
{
    invalid = -1,
    swipe,
    reel,
    power,
    dash,
    fight,
    lineBreakBetterFish,
    lineBreakTension,
    introShop,
    introWorldMuseum,
    gearUpgrade,
    upgradePower,
    bait,
    stars,
    equipBait,
    powerupZap
}
