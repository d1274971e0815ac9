namespace Valnevex
{
    /// <summary>
    /// How many times a failed request is sent again before its error is reported.
    /// </summary>
    public class HttpRetryOptions
    {
        public static readonly HttpRetryOptions DEFAULT_RETRY = new HttpRetryOptions(2);

        public HttpRetryOptions(int maxRetries)
        {
            MaxRetries = maxRetries;
        }

        public int MaxRetries { get; private set; }
    }
}
