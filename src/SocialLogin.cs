using System;
using SocialSignIn;

/// <summary>
/// Sign-in to one social network through its SDK. A successful login links the network's user to the
/// backend account, whose credentials then carry that user's id.
/// </summary>
public class SocialLogin : ISocialLogin
{
    private SocialPlatformType _type;

    public SocialLogin(SocialPlatformType type)
    {
        _type = type;
    }

    public SocialPlatformType GetPlatformType()
    {
        return _type;
    }

    public void Login(Action onSuccess, Action<string> onError)
    {
        SignInUser user = SignInService.SignIn(_type.ToString());
        if (user == null)
        {
            if (onError != null) onError("Unable to sign in to " + _type);
            return;
        }

        AutoSingleton<BackendManager>.Instance.LinkIdentity(GetSocialIdentity());
        if (onSuccess != null) onSuccess();
    }

    public void Logout()
    {
        SignInService.SignOut(_type.ToString());
    }

    public bool IsLoggedIn()
    {
        return SignInService.GetSignedIn(_type.ToString()) != null;
    }

    /// <summary>
    /// The SDK answers a login at once, so none is ever in progress.
    /// </summary>
    public bool IsLoggingIn()
    {
        return false;
    }

    /// <summary>
    /// Only Game Center shows its own welcome banner on login.
    /// </summary>
    public bool IsWelcomeScreenSupported()
    {
        return _type == SocialPlatformType.gameCenter;
    }

    public SocialIdentity GetSocialIdentity()
    {
        SignInUser user = SignInService.GetSignedIn(_type.ToString());
        return user != null ? new SocialIdentity(_type, user.Id, user.Name, user.PictureUrl) : null;
    }

    public string GetSecurityToken()
    {
        return SignInService.GetToken(_type.ToString());
    }

    /// <summary>
    /// The name of a user the network knows, or null.
    /// </summary>
    public string GetUserName(string playerId)
    {
        SignInUser user = SignInService.FindUser(playerId);
        return user != null ? user.Name : null;
    }
}
