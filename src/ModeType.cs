/*
 * Lists game modes; hunt is member zero and so the default.
 */
using UnityEngine;

public enum ModeType
{
    hunt,
    invalid
}
