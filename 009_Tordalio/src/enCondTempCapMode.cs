/*
 * CondTemp is 0 and CondCap is 1, both implicit, so the default is CondTemp.
 */
namespace Tordalio
{
    public enum enCondTempCapMode
    {
        CondTemp,
        CondCap
    };
}
