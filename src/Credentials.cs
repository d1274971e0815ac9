/// <summary>
/// The player's backend ids: the Valnevex id (Rid), the public friend code, and the linked social
/// network ids (Facebook, Game Center, Google), empty when not linked.
/// </summary>
public class Credentials
{
    private string _username;

    public Credentials(string rid, string publicId, string username, string fbid, string gcid, string gid)
    {
        Rid = rid;
        PublicId = publicId;
        _username = username;
        Fbid = fbid;
        Gcid = gcid;
        Gid = gid;
    }

    public string Rid { get; private set; }
    public string PublicId { get; private set; }
    public string Fbid { get; private set; }
    public string Gcid { get; private set; }
    public string Gid { get; private set; }

    public string GetValnevexId()
    {
        return Rid;
    }

    public string GetUsername()
    {
        return _username;
    }

    public bool IsValid()
    {
        return !string.IsNullOrEmpty(Rid);
    }
}
