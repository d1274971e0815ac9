/// <summary>
/// The line was cast: From is the fisher, if any, and To the hook.
/// </summary>
public class MessageHookShot : Message
{
    public MessageHookShot(Entity from, Entity to) : base(from, to)
    {
    }
}
