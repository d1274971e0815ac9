/// <summary>
/// A cloud-save identity with its stored profile; ProfileData is null when the identity has no save.
/// </summary>
public class ProfileIdentity
{
    public ProfileIdentity(CloudIdentity identity, CloudProfileData profileData)
    {
        Identity = identity;
        ProfileData = profileData;
    }

    public CloudIdentity Identity { get; private set; }
    public CloudProfileData ProfileData { get; private set; }
}
