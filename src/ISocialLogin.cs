/*
 * Contract for a social platform login that signs in asynchronously, calling onSuccess when it
 * succeeds or onError with a message string when it fails. It exposes login state, the signed-in
 * identity, a security token and user names by player id.
 */
using System;
using UnityEngine;

public interface ISocialLogin
{
    SocialPlatformType GetPlatformType();

    void                    Login(Action onSuccess,Action<string> onError);
    void                    Logout();

    bool                    IsLoggedIn();
    bool                    IsLoggingIn();
    bool                    IsWelcomeScreenSupported();

    SocialIdentity          GetSocialIdentity();
    string                  GetSecurityToken();
    string                  GetUserName(string playerId);
}
