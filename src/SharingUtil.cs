using NativeShare;

/// <summary>
/// Opens the device's share sheet.
/// </summary>
public class SharingUtil : AutoSingleton<SharingUtil>
{
    public void ShareLink(string message, string url)
    {
        ShareSheet.Share(message, url);
    }
}
