/// <summary>
/// The credentials of the backend session.
/// </summary>
public static class BackendCredentialsManager
{
    public static Credentials CurrentCredentials
    {
        get { return AutoSingleton<BackendManager>.Instance.Credentials; }
    }
}
