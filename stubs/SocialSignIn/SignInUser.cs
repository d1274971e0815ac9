// Stands in for the social network sign-in SDKs (Facebook, Google Play Games, Game Center): a user they know.
namespace SocialSignIn
{
    public class SignInUser
    {
        public string Id;
        public string Name;
        public string PictureUrl = string.Empty;
    }
}
