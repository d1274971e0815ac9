/*
 * Names the transitions a menu can use when it appears.
 */
using UnityEngine;

public enum MenuTransitionIds
{
    SlideInLeft,
    SlideInBottom,
    BerpIn,
    FadeIn
}
