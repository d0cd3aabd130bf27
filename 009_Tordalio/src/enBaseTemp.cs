/*
 * DewPoint is 0 and the default; MiddleTemp is 1.
 */
namespace Tordalio
{
    public enum enBaseTemp
    {
        DewPoint = 0,
        MiddleTemp = 1,
    }
}
