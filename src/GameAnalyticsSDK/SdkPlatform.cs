/*
 * Lists the platforms for analytics, where GAPlatform adds None before iOS and Android.
 */
namespace GameAnalyticsSDK
{
    public enum GAPlatform
    {
        None,
        iOS,
        Android
    }

    public enum GAPlatformSignUp
    {
        iOS,
        Android
    }
}
