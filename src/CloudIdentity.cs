/// <summary>
/// A backend account's identities: its social network ids and its Valnevex credentials.
/// </summary>
public class CloudIdentity
{
    public CloudIdentity(Credentials credentials)
    {
        ValnevexCredentials = credentials;
    }

    public string FacebookId { get { return ValnevexCredentials.Fbid; } }
    public string GoogleId { get { return ValnevexCredentials.Gid; } }
    public string GameCenterId { get { return ValnevexCredentials.Gcid; } }
    public Credentials ValnevexCredentials { get; private set; }
}
