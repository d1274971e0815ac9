/// <summary>
/// A user of a social network (Facebook, Google Play, Game Center) as its sign-in reports it.
/// </summary>
public class SocialIdentity
{
    public SocialIdentity(SocialPlatformType platform, string id, string name, string pictureUrl)
    {
        Platform = platform;
        Id = id;
        Name = name;
        PictureUrl = pictureUrl;
    }

    public SocialPlatformType Platform { get; private set; }
    public string Id { get; private set; }
    public string Name { get; private set; }
    public string PictureUrl { get; private set; }
}
