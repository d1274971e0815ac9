/*
 * Defines horizontal and vertical alignment choices for UI placement, each ending in none.
 */
using UnityEngine;

public enum HorizontalAlignement
{
    left,
    center,
    right,
    none
}

public enum VerticalAlignement
{
    top,
    middle,
    bottom,
    none
}
