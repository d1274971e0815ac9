using UnityEngine;

/* A Mission can hold three Stars,one for every StarType
 * */
public enum StarType
{
    /// <summary>
    /// Order differs from LocationStarType, where missions is 2 but Mission is 0 here. Do not
    /// convert between them by number.
    /// </summary>
    Mission,
    RegularFish,
    SpecialFish
}
