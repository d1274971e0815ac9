/*
 * Lists the HTTP methods that requests can use: GET, POST, PUT, DELETE and HEAD.
 */
namespace Valnevex
{
    public enum HttpMethod
    {
        GET,
        POST,
        PUT,
        DELETE,
        HEAD
    }
}
