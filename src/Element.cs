/*
 * Lists the fish elements, with None as the first member and default value.
 */
using UnityEngine;

public enum Element
{
	None,
	Dark,
	Electric,
	Fire,
	Grass,
	Ice,
	Light
}
