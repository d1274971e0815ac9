using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The stack of full-screen menus. Only the top one is shown, each on its own MenuCanvas under
/// the MenuContainer; popping it destroys it and shows the one below again.
/// </summary>
public class MenuManager : AutoSingleton<MenuManager>
{
    private List<Menu> _menus = new List<Menu>();
    private List<MenuCanvas> _canvases = new List<MenuCanvas>();
    private MenuContainer _container;

    public Menu Top
    {
        get { return _menus.Count > 0 ? _menus[_menus.Count - 1] : null; }
    }

    public void Push(Menu menu)
    {
        if (menu == null)
        {
            Debug.LogWarning("Cannot push a null menu");
            return;
        }

        ShowTop(false);

        if (_container == null)
        {
            _container = new GameObject(typeof(MenuContainer).Name).AddComponent<MenuContainer>();
        }

        // Menus draw from sorting order 0 up, below the popups.
        MenuCanvas canvas = MenuCanvas.Create(_menus.Count);
        canvas.transform.SetParent(_container.transform, false);
        canvas.SetAsParent(menu);

        _menus.Add(menu);
        _canvases.Add(canvas);
        menu.gameObject.SetActive(true);
    }

    public void Pop()
    {
        if (_menus.Count > 0)
        {
            RemoveTop();
            ShowTop(true);
        }
    }

    /// <summary>
    /// Destroys every menu and the menu container.
    /// </summary>
    public void Clear()
    {
        while (_menus.Count > 0)
        {
            RemoveTop();
        }

        if (_container != null)
        {
            Destroy(_container.gameObject);
        }
        _container = null;
    }

    // Only the top canvas draws: a menu below stays enabled, as its screen expects while another is on top.
    private void ShowTop(bool show)
    {
        if (_canvases.Count > 0 && _canvases[_canvases.Count - 1] != null)
        {
            _canvases[_canvases.Count - 1].Canvas.enabled = show;
        }
    }

    private void RemoveTop()
    {
        int index = _menus.Count - 1;
        Menu menu = _menus[index];
        MenuCanvas canvas = _canvases[index];
        _menus.RemoveAt(index);
        _canvases.RemoveAt(index);

        if (menu != null)
        {
            Destroy(menu.gameObject);
        }
        if (canvas != null)
        {
            Destroy(canvas.gameObject);
        }
    }
}
