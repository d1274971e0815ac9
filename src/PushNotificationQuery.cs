using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A backend push: a notification with a title and message to one player, or a data-only message to
/// several. Data is the payload the recipient's game reads.
/// </summary>
public class PushNotificationQuery
{
    public PushNotificationQuery(BackendMessageType type, string recipientValnevexId, string title, string message, Hashtable data)
    {
        Type = type;
        RecipientIds = new List<string> { recipientValnevexId };
        Title = title;
        Message = message;
        Data = data;
    }

    public PushNotificationQuery(BackendMessageType type, List<string> recipientIds, Hashtable data)
    {
        Type = type;
        RecipientIds = recipientIds;
        Data = data;
    }

    public BackendMessageType Type { get; private set; }
    public List<string> RecipientIds { get; private set; }
    public string Title { get; private set; }
    public string Message { get; private set; }
    public Hashtable Data { get; private set; }
}
