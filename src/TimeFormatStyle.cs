/*
 * Defines time formatting styles and the urgency levels from None up to Top.
 */
using UnityEngine;

public enum TimeFormatStyle
{
    Builder,
    Racing
}

public enum Urgency
{
    None,
    Low,
    Mid,
    High,
    Top
}
