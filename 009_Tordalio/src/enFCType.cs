/*
 * WithoutFC is 0 and the default, with Internal 1 and External 2.
 */
namespace Tordalio
{
    public enum enFCType
    {
        WithoutFC = 0,
        Internal = 1,
        External = 2
    }
}
