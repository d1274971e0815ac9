/// <summary>
/// Starts a game session.
/// </summary>
public class LoadConfigGame : LoadConfig
{
    public LoadConfigGame(GameConfig config, bool isTutorial)
    {
        GameConfig = config;
    }

    public GameConfig GameConfig { get; private set; }
}
