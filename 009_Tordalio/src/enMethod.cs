/*
 * cooling is 0 and the default; heatpump is 1, both implicit.
 */
namespace Tordalio
{
    public enum enMethod
    {
        cooling,
        heatpump
    };
}
