/*
 * Baffles is 0 and the default, then BaffDown 1 and BaffUp 2.
 */
namespace Tordalio
{
    public enum enBafflesOption
    {
        Baffles = 0,
        BaffDown = 1,
        BaffUp = 2
    };
}
