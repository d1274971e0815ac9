using System;
using ValnevexSdk;

/// <summary>
/// Sends pushes and messages from the player to other players through the backend.
/// </summary>
public static class BackendNotificationsApiClient
{
    /// <summary>
    /// A push notification, shown to the recipient with its title and message.
    /// </summary>
    public static void Push(PushNotificationQuery q, Action onSuccess, Action<string> onError)
    {
        Send(q, onSuccess, onError);
    }

    /// <summary>
    /// A data-only message, read by the recipients' game.
    /// </summary>
    public static void PushMessage(PushNotificationQuery q, Action onSuccess, Action<string> onError)
    {
        Send(q, onSuccess, onError);
    }

    private static void Send(PushNotificationQuery q, Action onSuccess, Action<string> onError)
    {
        string sender = BackendCredentialsManager.CurrentCredentials.Rid;
        string data = q.Data != null ? q.Data.toJson() : null;
        string unknown = null;

        foreach (string recipient in q.RecipientIds)
        {
            if (!ValnevexServer.SendMessage(sender, recipient, q.Type.ToString(), q.Title, q.Message, data))
            {
                unknown = recipient;
            }
        }

        if (unknown == null)
        {
            if (onSuccess != null) onSuccess();
        }
        else if (onError != null)
        {
            onError("Unknown recipient: " + unknown);
        }
    }
}
