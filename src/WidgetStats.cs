/*
 * Fills each statistics label from the given player, which need not be the current one; SetText
 * skips any label that is not assigned.
 */
using UnityEngine;
using TMPro;

/// <summary>
/// A player's statistics: level, stars, fisher score, fish caught and fish sold.
/// </summary>
public class WidgetStats : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI _level;

    [SerializeField]
    private TextMeshProUGUI _stars;

    [SerializeField]
    private TextMeshProUGUI _fisherScore;

    [SerializeField]
    private TextMeshProUGUI _fishCaught;

    [SerializeField]
    private TextMeshProUGUI _fishSold;

    public void Setup(Player player)
    {
        SetText(_level, player.Progress.GetLevel().ToString());
        SetText(_stars, player.Progress.GetGlobalProgressionCount() + InlineSpriteHelper.GetTMProSprite(LootDatabase.LOOT_STAR_ID));
        SetText(_fisherScore, InlineSpriteHelper.GetTMProSprite(FoodType.fish.ToString()) + player.FishBook.GetTotalFisherScore());
        // The "0" format writes the stat as a whole number with no group separators; a fractional
        // value is rounded.
        SetText(_fishCaught, player.Stats.GetGeneralStat(StatsType.fishCaught).ToString("0"));
        SetText(_fishSold, player.Stats.GetGeneralStat(StatsType.fishSold).ToString("0"));
    }

    private void SetText(TextMeshProUGUI label, string text)
    {
        if (label != null)
        {
            label.text = text;
        }
    }
}
