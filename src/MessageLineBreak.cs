/// <summary>
/// The line broke: To is the hook, which may still hold a fish.
/// </summary>
public class MessageLineBreak : Message
{
    public MessageLineBreak(Entity from, Entity to) : base(from, to)
    {
    }
}
