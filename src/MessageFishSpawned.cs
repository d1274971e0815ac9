/// <summary>
/// A fish entered the location: To is the fish.
/// </summary>
public class MessageFishSpawned : Message
{
    public MessageFishSpawned(Entity from, Entity to) : base(from, to)
    {
    }
}
