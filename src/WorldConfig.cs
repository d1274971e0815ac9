using UnityEngine;

/// <summary>
/// One world, a group of locations, with its world-map prefab and its clock offset in hours.
/// </summary>
public struct WorldConfig
{
    public string Id;
    public string Menu;
    public bool HasFishbook;
    public double TimeOffset;

    public static WorldConfig Invalid = new WorldConfig { Id = "invalid" };

    /// <summary>
    /// The world-map prefab named by the Menu column; null when there is none.
    /// </summary>
    public GameObject GetMenu()
    {
        return string.IsNullOrEmpty(Menu) ? null : Resources.Load(Menu) as GameObject;
    }

    public LocalizedText GetTitle()
    {
        return new LocalizedText("txt_" + Id);
    }

    public bool IsValid()
    {
        return !string.IsNullOrEmpty(Id) && Id != Invalid.Id;
    }
}
