/// <summary>
/// Two entities touched: From is the other entity, To the one that reports it.
/// </summary>
public class MessageEntityCollision : Message
{
    public MessageEntityCollision(Entity from, Entity to) : base(from, to)
    {
    }
}
