/*
 * Desktop is 0 and the default; WebSrv is 1.
 */
namespace Tordalio
{
    public enum enHost
    {
        Desktop = 0,
        WebSrv = 1
    }
}
