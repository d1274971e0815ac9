/*
 * Lists the social platforms plus offline, along with the picture sizes available.
 */
using UnityEngine;

[System.Serializable]
public enum SocialPlatformType
{
    facebook,
    gameCenter,
    googlePlay,
    valnevex,
    offline
}

public enum PictureSize
{
    small,
    big
}
