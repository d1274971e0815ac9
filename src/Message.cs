using UnityEngine;

/// <summary>
/// A gameplay message between entities, carried to every listener by GameEvents.MessageEvent.
/// </summary>
public class Message
{
    public Message(Entity from, Entity to)
    {
        From = from;
        To = to;
    }

    public Entity From { get; private set; }

    public Entity To { get; private set; }

    public static void Send(Message msg)
    {
        GameEvents.OnMessage(msg);
    }
}
