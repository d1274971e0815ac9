/// <summary>
/// What a game session plays: its location.
/// </summary>
public class GameConfig
{
    public GameConfig(LocationConfig location)
    {
        Location = location;
    }

    public LocationConfig Location { get; private set; }
}
