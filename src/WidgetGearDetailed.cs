/*
 * Passes one gear to both the gear card and the attribute view, skipping whichever is not
 * assigned.
 */
using UnityEngine;

/// <summary>
/// A gear card with its attribute.
/// </summary>
public class WidgetGearDetailed : MonoBehaviour
{
    [SerializeField]
    private WidgetGear _gear;

    [SerializeField]
    private WidgetGearAttribute _attribute;

    public void Setup(Gear gear)
    {
        if (_gear != null)
        {
            _gear.Setup(gear);
        }

        if (_attribute != null)
        {
            _attribute.Setup(gear);
        }
    }
}
