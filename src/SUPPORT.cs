/// <summary>
/// KeyValue keys of the support link.
/// </summary>
public static class SUPPORT
{
    public const string URL = "supportUrl";
}
