/*
 * Instantiates the stats menu from the Resources prefab named after this type and fills its
 * WidgetStats with the current player; a prefab without the widget shows no stats.
 */
using UnityEngine;

/// <summary>
/// The player's statistics menu.
/// </summary>
public class MenuStats : Menu
{
    [SerializeField]
    private WidgetStats _stats;

    public static Menu Create()
    {
        GameObject go = Instantiate(Resources.Load(typeof(MenuStats).ToString())) as GameObject;
        return go.GetComponent<MenuStats>().Setup();
    }

    private Menu Setup()
    {
        if (_stats != null)
        {
            _stats.Setup(Player.Current);
        }
        return this;
    }
}
