/*
 * Lists the kinds of fish food, with invalid set to -1 and none as the last member.
 */
using UnityEngine;

public enum FoodType
{
	invalid = -1,
	fish,
	insect,
	junk,
	meat,
	special,
	plant,
	none
}
