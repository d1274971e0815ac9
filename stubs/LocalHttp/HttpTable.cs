// Stands in for the network under the game's HTTP client: nothing goes out. A URL answers from a local table
// that a test fills; any other URL fails as an unreachable host would.
using System.Collections.Generic;

namespace LocalHttp
{
    public static class HttpTable
    {
        private static Dictionary<string, KeyValuePair<int, byte[]>> _answers = new Dictionary<string, KeyValuePair<int, byte[]>>();

        /// <summary>
        /// Makes the URL answer with the status code and body.
        /// </summary>
        public static void Set(string url, int statusCode, byte[] body)
        {
            _answers[url] = new KeyValuePair<int, byte[]>(statusCode, body);
        }

        public static void Clear()
        {
            _answers.Clear();
        }

        /// <summary>
        /// A GET of the URL: true with the body on a 2xx answer, else false with the error.
        /// </summary>
        public static bool Get(string url, out byte[] body, out string error)
        {
            KeyValuePair<int, byte[]> answer;
            body = null;
            if (url == null || !_answers.TryGetValue(url, out answer))
            {
                error = "Cannot resolve host: no network";
                return false;
            }
            if (answer.Key < 200 || answer.Key > 299)
            {
                error = "HTTP " + answer.Key;
                return false;
            }
            body = answer.Value != null ? answer.Value : new byte[0];
            error = null;
            return true;
        }
    }
}
