/*
 * Contract for a powerup: it exposes its config, registers and unregisters events, reports whether
 * it is unlocked and available, and activates.
 */
using UnityEngine;

public interface IPowerup
{
    PowerupConfig Config
    {
        get;
    }

    void RegisterEvents();
    void UnregisterEvents();

    bool IsUnlocked();
    bool IsAvailable();

    void Activate();
}
