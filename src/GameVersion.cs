/// <summary>
/// The game's version, as shown to support.
/// </summary>
public static class GameVersion
{
    public const string VERSION = "1.0.0";
}
