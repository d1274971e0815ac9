/*
 * Serves GET requests from a coroutine. A cached answer whose expiry is still ahead is handed back
 * after one frame. Otherwise the url is looked up in HttpTable, one frame per attempt, until a
 * lookup succeeds or the attempts run out. Only successes are cached, keyed by the exact url text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LocalHttp;

namespace Valnevex
{
    /// <summary>
    /// The backend's HTTP client. Answers arrive on a later frame, as a network's would; successful
    /// answers are cached for the time the caching options give.
    /// </summary>
    public class HttpClient : AutoSingleton<HttpClient>
    {
        /// <summary>
        /// Maps a url to its expiry time in UTC and its answer. An expired entry stays until the
        /// same url succeeds again and overwrites it.
        /// </summary>
        private Dictionary<string, KeyValuePair<DateTime, HttpResponse>> _cache = new Dictionary<string, KeyValuePair<DateTime, HttpResponse>>();

        public void Get(string url, Action<HttpResponse> onSuccess, Action<string> onError, HttpRetryOptions retry, HttpCachingOptions caching)
        {
            StartCoroutine(GetCR(url, onSuccess, onError, retry, caching));
        }

        private IEnumerator GetCR(string url, Action<HttpResponse> onSuccess, Action<string> onError, HttpRetryOptions retry, HttpCachingOptions caching)
        {
            KeyValuePair<DateTime, HttpResponse> cached;
            if (_cache.TryGetValue(url, out cached) && cached.Key > DateTime.UtcNow)
            {
                // A cached answer also waits a frame, so the callback never runs inside Get
                // itself.
                yield return null;
                if (onSuccess != null) onSuccess(cached.Value);
                yield break;
            }

            // DEFAULT_RETRY's 2 retries give 3 attempts; a null retry gives 1.
            int attempts = 1 + (retry != null ? retry.MaxRetries : 0);
            string error = null;
            for (int i = 0; i < attempts; i++)
            {
                // One frame for the request to go out and come back.
                yield return null;

                byte[] body;
                if (HttpTable.Get(url, out body, out error))
                {
                    HttpResponse response = new HttpResponse(body);
                    // A null caching option or a TTL of 0 or less stores nothing.
                    if (caching != null && caching.TtlSeconds > 0)
                    {
                        _cache[url] = new KeyValuePair<DateTime, HttpResponse>(DateTime.UtcNow.AddSeconds(caching.TtlSeconds), response);
                    }
                    if (onSuccess != null) onSuccess(response);
                    yield break;
                }
            }

            // Only the last attempt's error is reported.
            if (onError != null) onError(error);
        }
    }
}
