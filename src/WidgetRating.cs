using UnityEngine;
using TMPro;

/// <summary>
/// A fish rating (D to S) as its inline sprite; no rating shows nothing.
/// </summary>
public class WidgetRating : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI _label;

    public void Setup(Rating rating)
    {
        if (_label != null)
        {
            _label.text = rating == Rating.None ? string.Empty : InlineSpriteHelper.GetTMProSprite(rating.ToString());
        }
    }
}
