/*
 * Tracks the current touch or pointer gesture: none, selecting, panning or zooming.
 */
using UnityEngine;

public enum InputState
{
    None,
    Selecting,
    Panning,
    Zooming
}
