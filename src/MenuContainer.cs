using UnityEngine;

/// <summary>
/// The root of the main menu's screens: it exists while menus are open, so its presence tells
/// that the player is in the main menu.
/// </summary>
public class MenuContainer : Singleton<MenuContainer>
{
}
