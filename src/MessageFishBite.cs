/// <summary>
/// A fish bit: From is the fish, To what it bit.
/// </summary>
public class MessageFishBite : Message
{
    public MessageFishBite(Entity from, Entity to) : base(from, to)
    {
    }
}
