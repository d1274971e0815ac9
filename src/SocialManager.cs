using System;
using System.Collections;
using System.Collections.Generic;
using SocialSignIn;

/// <summary>
/// Front end for the social side: the backend friends, the leaderboards cache, the social network
/// logins and the players' pictures.
/// </summary>
public class SocialManager : AutoSingleton<SocialManager>
{
    private Dictionary<SocialPlatformType, ISocialLogin> _logins;

    public SocialFriends Friends { get; private set; }
    public SocialLeaderboards Leaderboards { get; private set; }

    protected override void OnAwake()
    {
        Friends = new SocialFriends();
        Leaderboards = new SocialLeaderboards();

        _logins = new Dictionary<SocialPlatformType, ISocialLogin>();
        foreach (SocialPlatformType type in new SocialPlatformType[] { SocialPlatformType.facebook, SocialPlatformType.gameCenter, SocialPlatformType.googlePlay })
        {
            _logins[type] = new SocialLogin(type);
        }
    }

    protected override void OnStart()
    {
        Friends.Download();
    }

    void OnEnable()
    {
        BackendEvents.CloudProfileLoadedEvent += OnCloudProfileLoaded;
    }

    void OnDisable()
    {
        BackendEvents.CloudProfileLoadedEvent -= OnCloudProfileLoaded;
    }

    /// <summary>
    /// Another account's profile may now be in use: its friends and boards are fetched again.
    /// </summary>
    private void OnCloudProfileLoaded(bool isNew)
    {
        Leaderboards.Clear();
        Friends.Download();
    }

    /// <summary>
    /// The picture of the first linked social user (Facebook, then Game Center, then Google) that has
    /// one, or an empty url.
    /// </summary>
    public string GetPictureUrl(string fbid, string gcid, string gid)
    {
        foreach (string id in new string[] { fbid, gcid, gid })
        {
            SignInUser user = SignInService.FindUser(id);
            if (user != null && !string.IsNullOrEmpty(user.PictureUrl))
            {
                return user.PictureUrl;
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// The login of a social network; null for the backend itself and offline.
    /// </summary>
    public ISocialLogin GetLoginService(SocialPlatformType type)
    {
        ISocialLogin login;
        return _logins.TryGetValue(type, out login) ? login : null;
    }

    /// <summary>
    /// Runs a backend answer on the next frame, as a reply from the network would arrive.
    /// </summary>
    public void Reply(Action answer)
    {
        StartCoroutine(ReplyCR(answer));
    }

    private IEnumerator ReplyCR(Action answer)
    {
        yield return null;
        answer();
    }
}
