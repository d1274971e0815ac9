// Stands in for the social network sign-in SDKs (Facebook, Google Play Games, Game Center): each platform signs
// in one local identity at once, kept in memory with the users it has seen; nothing goes to the network.
using System.Collections.Generic;

namespace SocialSignIn
{
    public static class SignInService
    {
        private static Dictionary<string, SignInUser> _users = new Dictionary<string, SignInUser>();
        private static Dictionary<string, SignInUser> _signedIn = new Dictionary<string, SignInUser>();

        public static void Reset()
        {
            _users.Clear();
            _signedIn.Clear();
        }

        /// <summary>
        /// Signs the platform's local identity in and returns it.
        /// </summary>
        public static SignInUser SignIn(string platform)
        {
            string id = "local-" + platform;
            SignInUser user;
            if (!_users.TryGetValue(id, out user))
            {
                user = new SignInUser { Id = id, Name = "Local " + platform + " player" };
                _users[id] = user;
            }
            _signedIn[platform] = user;
            return user;
        }

        public static void SignOut(string platform)
        {
            _signedIn.Remove(platform);
        }

        /// <summary>
        /// The user signed in on the platform, or null.
        /// </summary>
        public static SignInUser GetSignedIn(string platform)
        {
            SignInUser user;
            return _signedIn.TryGetValue(platform, out user) ? user : null;
        }

        /// <summary>
        /// A user the platforms know, by id, or null.
        /// </summary>
        public static SignInUser FindUser(string id)
        {
            SignInUser user;
            return id != null && _users.TryGetValue(id, out user) ? user : null;
        }

        /// <summary>
        /// The session token of the platform's signed-in user, or null.
        /// </summary>
        public static string GetToken(string platform)
        {
            SignInUser user = GetSignedIn(platform);
            return user != null ? "token-" + platform + "-" + user.Id : null;
        }
    }
}
