/*
 * Write-only fill and text properties for a bar, each ignored when its view is not assigned.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// A bar filled from 0 to 1, with a text.
/// </summary>
public class WidgetProgressBar : MonoBehaviour
{
    [SerializeField]
    private Image _fill;

    [SerializeField]
    private TextMeshProUGUI _text;

    public float Fill
    {
        set
        {
            if (_fill != null)
            {
                // Values outside 0..1 are clamped: 1.3 fills fully and -0.2 empties the bar.
                _fill.fillAmount = Mathf.Clamp01(value);
            }
        }
    }

    public string Text
    {
        set
        {
            if (_text != null)
            {
                _text.text = value;
            }
        }
    }
}
