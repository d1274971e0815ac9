/*
 * Chooses which players a special offer targets: anyone, spenders or non-spenders.
 */
using UnityEngine;

public enum SpecialOfferTarget
{
    any,
    spender,
    nonSpender
}
