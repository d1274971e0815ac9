using System.Collections;

/// <summary>
/// A cloud save: the player's whole save, as Player.ToJsonData writes it.
/// </summary>
public class CloudProfileData
{
    public CloudProfileData(Hashtable privateData)
    {
        PrivateData = privateData;
    }

    public Hashtable PrivateData { get; private set; }
}
