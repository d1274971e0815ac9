using UnityEngine;

/// <summary>
/// Base of the gameplay actors. It sits on the root of its object, where collisions look it up.
/// </summary>
public abstract class Entity : MonoBehaviour
{
}
