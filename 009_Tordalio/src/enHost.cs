namespace Tordalio
{
    /// <summary>
    /// Where the program runs: the desktop application or the web server.
    /// </summary>
    public enum enHost
    {
        WinSW = 0,
        WebSrv = 1
    }
}
