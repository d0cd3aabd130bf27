/*
 * Without is 0, One 1, All 2 and Auto 3, so Auto sorts last numerically.
 */
namespace Tordalio
{
    public enum enAcpVsdMode
    {
        Without = 0,
        One     = 1,
        All     = 2,
        Auto    = 3
    };
}
