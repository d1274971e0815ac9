/*
 * Grades fish by Rarity, which runs from Common as 1 to Legendary as 5, and by Rating from D to S.
 */
using UnityEngine;

public enum Rarity
{
	Common = 1,
	Uncommon = 2,
	Rare = 3,
	Epic = 4,
	Legendary = 5,
	None = -1
}

public enum Rating
{
	D,
	C,
	B,
	A,
	S,
	None = -1
}
