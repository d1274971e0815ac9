namespace Valnevex
{
    /// <summary>
    /// How long a successful answer is kept and given again for the same url without a request.
    /// </summary>
    public class HttpCachingOptions
    {
        public HttpCachingOptions(long ttlSeconds)
        {
            TtlSeconds = ttlSeconds;
        }

        public long TtlSeconds { get; private set; }
    }
}
