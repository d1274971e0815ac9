/// <summary>
/// Starts a game session.
/// </summary>
public class LoadConfigGame : LoadConfig
{
    public LoadConfigGame(GameConfig config, bool isTutorial)
    {
        GameConfig = config;
        IsTutorial = isTutorial;
    }

    public GameConfig GameConfig { get; private set; }

    public bool IsTutorial { get; private set; }
}
