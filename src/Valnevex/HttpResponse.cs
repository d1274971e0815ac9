namespace Valnevex
{
    /// <summary>
    /// A successful HTTP answer.
    /// </summary>
    public class HttpResponse
    {
        public HttpResponse(byte[] body)
        {
            Body = body;
        }

        public byte[] Body { get; private set; }
    }
}
