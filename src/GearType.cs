/*
 * Lists the gear slot kinds, with invalid set to -1 and character last.
 */
using UnityEngine;

public enum GearType
{
	invalid = -1,
	rod,
	reel,
	line,
	bait,
	gloves,
	hat,
	boat,
    character
}
