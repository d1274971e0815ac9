/*
 * Orders popups from immediate through next and normal to last.
 */
using UnityEngine;

public enum PopupPriority
{
    immediate,
    next,
    normal,
    last
}
