using UnityEngine;

/// <summary>
/// The hook at the end of the line; it holds at most one entity.
/// </summary>
public class HookEntity : Entity
{
    private Entity _hooked;

    public void Hook(Entity entity)
    {
        _hooked = entity;
    }

    /// <summary>
    /// Null when nothing is hooked or the hooked entity was destroyed.
    /// </summary>
    public Entity GetHookedEntity()
    {
        return _hooked != null ? _hooked : null;
    }
}
