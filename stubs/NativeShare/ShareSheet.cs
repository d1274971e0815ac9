// Stands in for the device's native share sheet: records what it is asked to share.
using System.Collections.Generic;

namespace NativeShare
{
    public static class ShareSheet
    {
        /// <summary>
        /// Every share, as "text|url", oldest first.
        /// </summary>
        public static readonly List<string> Shared = new List<string>();

        public static void Share(string text, string url)
        {
            Shared.Add(text + "|" + url);
        }
    }
}
