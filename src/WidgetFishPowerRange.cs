/*
 * Writes a fish's power into a label behind the defence sprite: a single value, a min-max range,
 * or a question mark when unknown.
 */
using UnityEngine;
using TMPro;

/// <summary>
/// A fish's power, as one value, a range, or unknown.
/// </summary>
public class WidgetFishPowerRange : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI _label;

    public void Setup(int power)
    {
        SetText(power.ToString());
    }

    public void Setup(int min, int max)
    {
        // Equal bounds collapse to one number: 4 and 4 show "4", while 3 and 7 show "3-7".
        SetText(min == max ? min.ToString() : min + "-" + max);
    }

    public void Setup()
    {
        SetText("?");
    }

    private void SetText(string power)
    {
        if (_label != null)
        {
            _label.text = InlineSpriteHelper.GetTMProSprite(InlineSpriteHelper.FISH_DEFENCE) + power;
        }
    }
}
