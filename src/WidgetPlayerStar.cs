/*
 * Fills the player's card once in Awake from the current player: the backend username, the star
 * count and the total fisher score. The refresh methods are virtual so a subclass can change or
 * repeat them.
 */
using UnityEngine;
using TMPro;

/// <summary>
/// The player's card: name, stars and fisher score.
/// </summary>
public class WidgetPlayerStar : MonoBehaviour
{
    [SerializeField]
    protected TextMeshProUGUI _name;

    [SerializeField]
    protected TextMeshProUGUI _stars;

    [SerializeField]
    protected TextMeshProUGUI _fisherScore;

    protected virtual void Awake()
    {
        UpdateUsername();
        RefreshStars();
        RefreshFisherScore();
    }

    protected virtual void RefreshStars()
    {
        if (_stars != null)
        {
            SetStars(Player.Current.Progress.GetGlobalProgressionCount());
        }
    }

    protected virtual void RefreshFisherScore()
    {
        if (_fisherScore != null)
        {
            _fisherScore.text = InlineSpriteHelper.GetTMProSprite(FoodType.fish.ToString()) + Player.Current.FishBook.GetTotalFisherScore();
        }
    }

    protected virtual void UpdateUsername()
    {
        if (_name != null)
        {
            // The name comes from the backend credentials and is cut to 12 characters by
            // StringUtil.TruncateUsername.
            _name.text = StringUtil.TruncateUsername(AutoSingleton<BackendManager>.Instance.Credentials.GetUsername(), 12);
        }
    }

    protected void SetStars(float score)
    {
        // Callers check _stars first. Mathf.RoundToInt rounds halves to even, so 12.5 shows 12 and
        // 13.5 shows 14, followed by the star sprite.
        _stars.text = Mathf.RoundToInt(score) + InlineSpriteHelper.GetTMProSprite(LootDatabase.LOOT_STAR_ID);
    }
}
