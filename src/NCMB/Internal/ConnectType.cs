/*
 * Lists the HTTP methods a connection can use, from GET to DELETE.
 */
namespace NCMB.Internal
{
    internal enum ConnectType
    {
        GET = 0,
        POST = 1,
        PUT = 2,
        DELETE = 3,
    }
}
