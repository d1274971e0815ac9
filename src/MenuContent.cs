using UnityEngine;

/// <summary>
/// A menu screen holding one ContentMenu, with the content's title. The content is told when
/// the menu opens and when it closes.
/// </summary>
public class MenuContent : Menu
{
    [SerializeField]
    private RectTransform _container;

    [SerializeField]
    private WidgetLocalizedText _title;

    // The coin counter holds the vacuum point that flying coins land on.
    [SerializeField]
    private WidgetInventory _coins;

    [SerializeField]
    private WidgetInventory _cash;

    private ContentMenu _content;

    public static MenuContent Create(ContentMenu content)
    {
        GameObject go = Instantiate(Resources.Load(typeof(MenuContent).ToString())) as GameObject;
        return go.GetComponent<MenuContent>().Setup(content);
    }

    private MenuContent Setup(ContentMenu content)
    {
        _content = content;
        content.transform.SetParent(_container != null ? _container : transform, false);

        if (_title != null)
        {
            string titleId = content.GetTitleId();
            _title.gameObject.SetActive(!string.IsNullOrEmpty(titleId));
            _title.SetTextId(titleId);
        }

        if (_coins != null)
        {
            _coins.Setup(LootDatabase.LOOT_COIN_ID);
        }

        if (_cash != null)
        {
            _cash.Setup(LootDatabase.LOOT_CASH_ID);
        }

        // A menu without an open animation has already opened when it was instantiated.
        if (isActiveAndEnabled && !IsOpening)
        {
            content.OnOpened();
        }

        return this;
    }

    public override void OnOpened()
    {
        base.OnOpened();
        if (_content != null)
        {
            _content.OnOpened();
        }
    }

    private void OnDestroy()
    {
        // The content may be destroyed with this menu already; it is still told.
        if (!ReferenceEquals(_content, null))
        {
            _content.OnClosed();
        }
    }
}
