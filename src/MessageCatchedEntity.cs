/// <summary>
/// An entity was caught: To is the caught fish.
/// </summary>
public class MessageCatchedEntity : Message
{
    public MessageCatchedEntity(Entity from, Entity to) : base(from, to)
    {
    }
}
