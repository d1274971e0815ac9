/// <summary>
/// Opens the menus at a page.
/// </summary>
public class LoadConfigMenu : LoadConfig
{
    public enum NextMenuPage
    {
        world
    }

    public LoadConfigMenu(NextMenuPage page)
    {
    }
}
